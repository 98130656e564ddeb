/*
 * Persistent singleton that drives the scene flow. Each new game builds a fresh GameState, then
 * goes to the animatic, the upgrade screen and play. Each finished day logs the level and saves
 * the profile, then shows the week summary on day 5, or else advances the day and returns to the
 * upgrade screen. Every scene change goes through LoadLevel, which runs the streaming coroutine on
 * the Global object.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[global::UnityEngine.AddComponentMenu("Global/Game")]
public class Game : MonoBehaviour
{
    public GameState state;

    public int totalDays = 5;

    public static Game instance;

    public void Awake()
    {
        // A second copy destroys itself, so the first instance survives scene loads.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        // DontDestroyOnLoad only applies to root objects, so the parent is cleared first.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
        return;
    }

    private void NewGame()
    {
        state = new GameState();
        ScoreKeeper.instance.NewGame();
        new MessageNewGame();
        LoadLevel((int)Levels.Animatic);
    }

    public void Animatic_Finished()
    {
        LoadLevel((int)Levels.GameUpgrade);
    }

    public void Title_PlayGame()
    {
        NewGame();
    }

    public void GameOver_Title()
    {
        LoadLevel((int)Levels.Title);
    }

    public void GameOver_PlayAgain()
    {
        NewGame();
    }

    public void Upgrade_Play()
    {
        LoadLevel((int)Levels.GamePlay);
    }

    public void Game_DayContinue()
    {
        ScoreKeeper.instance.SendLevelLog();
        Evvivan.instance.SaveProfile();
        if (state.day == 5)
        {
            Instantiate(PrefabsChinaShop.instance.guiWeekSummary);
        }
        else
        {
            state.AdvanceDay();
            LoadLevel((int)Levels.GameUpgrade);
        }
    }

    public void LoadLevel(int level)
    {
        Global.instance.StartCoroutine_Auto(Global.instance.StreamLevel(level));
        return;
    }

    public void Main()
    {
        return;
    }
}
