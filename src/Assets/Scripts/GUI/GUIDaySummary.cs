/*
 * Builds and draws the end-of-day summary screen. Start snapshots the level's income, expense and
 * bonus lists and the game total, picks up to four shuffled record notes, assembles a paragraph
 * from the string tables, then starts a fade-in. OnGUI redraws all of it every frame at the shared
 * fade alpha, scaled from an 800-wide layout. The continue button sets continued, which ends
 * FadeIn early, starts FadeOut from the current alpha and sends Game_DayContinue. FadeOut destroys
 * the object once it is fully transparent. Paragraph text and header images are indexed by day-1,
 * so each of those arrays needs an entry per day.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class GUIDaySummary : MonoBehaviour {
    public Color rageTint;
    public Color chinaTint;
    public Texture2D summaryFrame;
    public Texture2D cutoutOverlay;
    public Texture2D[] dayHeaderImages;
    public Rect dayHeaderRect = new Rect(276, 63, 250, 50);
    public Rect cutoutRect = new Rect(60, 114, 680, 420);
    public Rect textRect;
    public GUISkin skinSummary;
    ScoreDisplayList listIncome;
    ScoreDisplayList listExpenses;
    ScoreDisplayList listBonuses;
    string weekToDate;
    /// <summary>
    /// Blend factor for the cutout overlay shade, from chinaTint at 0 to rageTint at 1.
    /// </summary>
    float colorLerp;
    /// <summary>
    /// Maps record name to level-scope text; keys are unique, so a repeated name overwrites its
    /// earlier entry.
    /// </summary>
    Hashtable notes = new Hashtable();
    /// <summary>
    /// Alpha for the whole screen, raised toward 1 by FadeIn and lowered to 0 by FadeOut.
    /// </summary>
    float fade;
    /// <summary>
    /// Set once by the continue button; it stops FadeIn and blocks a second continue.
    /// </summary>
    bool continued;
    Texture2D overlayShade;
    string paragraph;
    
    public string[] textDay;
    public string[] textProfitable;
    public string[] textItemBreaks;
    public string[] textDamage;
    public string[] textRandom;

    public void Start()
    {
        // Strength 1 gives pure chinaTint and strength 0 pure rageTint; the shaded texture is
        // built once here, not every frame.
        colorLerp = 1-Minotaur.instance.muscles.strength;
        overlayShade = Helpers.ShadeTexture(cutoutOverlay, Color.Lerp(chinaTint, rageTint, colorLerp));
	StartCoroutine(FadeIn());
	
	listIncome = ScoreManager.instance.keeper.scoresLevel.GetTypesDisplay(ScoreTypeGroup.Income);
	listExpenses = ScoreManager.instance.keeper.scoresLevel.GetTypesDisplay(ScoreTypeGroup.Expense);
	listBonuses = ScoreManager.instance.keeper.scoresLevel.GetVariantsDisplay("bonus", 0);
	listBonuses.SortByValue();
	
		weekToDate = Helpers.FormatMoney(ScoreManager.instance.keeper.scoresGame.total);
	
		CalculateNotes();
		CalculateParagraph();
    }
	
    public void CalculateNotes()
    {
	int kMaxNotes = 4;
	ArrayList list = new ArrayList(RecordKeeper.instance.records);
	// Shuffling before taking the first four makes the notes a random pick among all records.
	Helpers.ShuffleArrayList(list);
	int count = 0;
	foreach(DataRecord m in list)
	{
	    notes[m.name] = m.GetString(EnumRecordScope.Level);
	    if(++count >= kMaxNotes)
		break;
	}
    }
	
    public void CalculateParagraph()
    {
	paragraph = string.Empty;
	paragraph += textDay[Game.instance.state.day-1];
	// Profit here is the income total plus the expense total, the same sum shown as Profit. Index
	// 1 is used only when that sum is above zero, so exact break-even uses index 0.
	paragraph += textProfitable[listIncome.total + listExpenses.total > 0 ? 1 : 0];
	int itemsBroken = (int)RecordKeeper.instance.GetValue("Items Broken", EnumRecordScope.Level);
	// Scales the broken-item count into the table as a percentage: with 4 entries and 30 items
	// broken, 4*30/100 = 1. Counts of 100 or more reach the last entry through the clamp below.
	int itembreaksindex = (textItemBreaks.Length * itemsBroken) / 100;
	if(itembreaksindex >= textItemBreaks.Length) itembreaksindex = textItemBreaks.Length-1;
	
	paragraph += textItemBreaks[itembreaksindex];
	int arrows = (int)RecordKeeper.instance.GetValue("Arrows Connected", EnumRecordScope.Level);
	// Only whether any arrow connected matters: zero picks entry 0 and any other count picks entry
	// 1.
	paragraph += textDamage[arrows!=0?1:0];
	// The integer overload of Random.Range excludes its upper bound, so every entry can be picked.
	paragraph += textRandom[Random.Range(0, textRandom.Length)];
    }
	
    public IEnumerator FadeIn() {
	while(fade < 1 && !continued) // continuing fades out from here
	{
		// Dividing by 1.2 takes the alpha from 0 to 1 in about 1.2 seconds, whatever the frame
		// rate.
		fade += Time.deltaTime / 1.2f;
		yield return null;
	}
	
	// Snaps to exactly 1 after the last overshooting step, but not after continuing, so FadeOut
	// starts from the value already reached.
	if(!continued) fade = 1;
	
	int sell = ScoreKeeper.instance.scoresLevel.GetScoreForType("sell");
	int cut = ScoreKeeper.instance.scoresLevel.GetScoreForType("insurance");
	
	// These achievement checks run once, after the fade-in ends or is cut short. They run on the
	// achievements object, so destroying this screen does not stop them.
	if(sell < -100000 && cut < -100000) EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(75));
	if(Game.instance.state.day > 250000) EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(62));
	
	yield break;
    }
	
    public IEnumerator FadeOut() {
	while(fade > 0)
	{
		fade -= Time.deltaTime / 1.2f;
		yield return null;
	}
	
	// Removes the summary only after the alpha reaches 0.
	Destroy(gameObject);
    }

	
    public void OnGUI() {
	// Every draw below inherits this alpha, so the whole screen fades together.
	GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fade);
	
	// All rects use an 800-wide layout, and scaling by screen width keeps its proportions; at 1600
	// pixels wide everything doubles.
	float scale = Screen.width / 800.0f;
	GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), Vector2.zero);
	
	GUI.skin = Global.instance.defaultSkin;
	// The shaded cutout is drawn before the frame, so the frame is drawn on top of it.
	GUI.DrawTexture(cutoutRect, overlayShade);
	GUI.DrawTexture(new Rect(0,0,800,600), summaryFrame);
	GUI.DrawTexture(dayHeaderRect, dayHeaderImages[Game.instance.state.day-1]);
	
	GUI.skin = skinSummary;
	
	GUILayout.BeginArea(cutoutRect);
	GUILayout.BeginHorizontal();
	GUILayout.FlexibleSpace();
	GUILayout.BeginVertical();
		GUILayout.Label("Finances:", "summary_header");
		GUILayout.BeginHorizontal();
		GUILayout.Space(60);
		GUILayout.BeginVertical();
		if(listIncome != null && listIncome.displays != null)
		{
			foreach(ScoreDisplay disp in listIncome.displays)
			{
				GUILayout.BeginHorizontal();
				// Each row passes disp.text as its GUIContent tooltip, which appears in the box
				// drawn at the end of OnGUI.
				GUILayout.Button(new GUIContent(disp.score, disp.text), "summary_linecost");
				GUILayout.Button(new GUIContent(disp.name, disp.text), "summary_linetext");
				GUILayout.EndHorizontal();
			}
		}
				GUILayout.Label(string.Empty, "summary_line");
				GUILayout.BeginHorizontal();
				GUILayout.Label(Helpers.FormatMoney(listIncome.total), "summary_groupcost");
				GUILayout.Label("Income", "summary_grouptext");
				GUILayout.EndHorizontal();
				
				
		if(listExpenses != null && listExpenses.displays != null)
		{
			foreach(ScoreDisplay disp in listExpenses.displays)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Button(new GUIContent(disp.score, disp.text), "summary_linecost");
				GUILayout.Button(new GUIContent(disp.name, disp.text), "summary_linetext");
				GUILayout.EndHorizontal();
			}
		}
			
				GUILayout.Label(string.Empty, "summary_line");
				GUILayout.BeginHorizontal();
				GUILayout.Label(Helpers.FormatMoney(listExpenses.total), "summary_groupcost");
				GUILayout.Label("Expenses", "summary_grouptext");
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal();
				// This is the same sum that chooses the profitable sentence in CalculateParagraph.
				GUILayout.Label(Helpers.FormatMoney(listIncome.total + listExpenses.total), "summary_profitcost");
				GUILayout.Label("Profit", "summary_profittext");
				GUILayout.EndHorizontal();
				
				GUILayout.Label(string.Empty, "summary_line");
				GUILayout.BeginHorizontal();
				GUILayout.Label(weekToDate, "summary_totalcost");
				GUILayout.Label("Week to Date", "summary_totaltext");
				GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		GUILayout.Label("Day Notes:", "summary_header");
		// Hashtable enumeration does not follow insertion order, so note rows may appear in any
		// order.
		foreach(DictionaryEntry m in notes)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label((string)m.Value, "summary_notenumber");
			GUILayout.Label((string)m.Key, "summary_notetext");
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		GUILayout.Space(20);
		GUILayout.BeginVertical();
		GUILayout.Label("Bonuses:", "summary_header");
		if(listBonuses != null && listBonuses.displays != null)
		{
			foreach(ScoreDisplay disp in listBonuses.displays)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Button(new GUIContent(disp.score, disp.text), "summary_notenumber");
				GUILayout.Button(new GUIContent(disp.name, disp.text), "summary_notetext");
				GUILayout.EndHorizontal();
			}
		}
		
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		GUILayout.Label(paragraph, "summary_paragraph");
	
	GUILayout.EndVertical();
	GUILayout.FlexibleSpace();
	GUILayout.EndHorizontal();
	GUILayout.FlexibleSpace();
	GUILayout.EndArea();
	
	// A second area over the same rect holds the continue button, which the flexible spaces push
	// to the bottom right on top of the content.
	GUILayout.BeginArea(cutoutRect);
	GUILayout.FlexibleSpace();
	GUILayout.BeginHorizontal();
	GUILayout.FlexibleSpace();
	// The continued check makes repeat clicks during the fade-out do nothing.
	if(GUILayout.Button(string.Empty, "summary_continue") && !continued)
	{
		continued = true;
		StartCoroutine(FadeOut());
		Game.instance.SendMessage("Game_DayContinue");
	}
	GUILayout.Space(10);
	GUILayout.EndHorizontal();
	GUILayout.Space(10);
	// Read after every tooltipped row has been laid out, to decide whether the tooltip box is
	// drawn.
	string tooltipBuffer = GUI.tooltip;
	GUILayout.EndArea();
	if(tooltipBuffer != string.Empty)
	{
	    // Converts the mouse into the 800-wide layout. Input's y runs up from the bottom, so it is
	    // flipped against screen height, and both axes divide by width because the scale above
	    // uses width alone. The box is 300 wide, centered on the cursor and 30 units above it.
	    float x = (Input.mousePosition.x/Screen.width)*800;
	    float y = ((Screen.height-Input.mousePosition.y)/Screen.width)*800;
	    GUI.Label(new Rect(x-150, y-30, 300, 25), GUI.tooltip, "box");	
	}
    }
}
