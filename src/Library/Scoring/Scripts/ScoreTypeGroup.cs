// The filters of DataScores.GetTypesDisplay: gains or losses (0 = all).
public class ScoreTypeGroup {
	/// <summary>
	/// No constant names 0; callers pass the literal for all.
	/// </summary>
	public const int Income = 1;
	public const int Expense = -1;
}
