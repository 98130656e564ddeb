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
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
        return;
    }

    private void NewGame()
    {
        var game = this;
        state = new GameState();
        ScoreKeeper.instance.NewGame();
        new MessageNewGame();
        game.LoadLevel(4);
    }

    public void Animatic_Finished()
    {
        var game = this;
        game.LoadLevel(5);
    }

    public void Title_PlayGame()
    {
        var game = this;
        game.NewGame();
    }

    public void GameOver_Title()
    {
        var game = this;
        game.LoadLevel(3);
    }

    public void GameOver_PlayAgain()
    {
        var game = this;
        game.NewGame();
    }

    public void Upgrade_Play()
    {
        var game = this;
        game.LoadLevel(6);
    }

    public void Game_DayContinue()
    {
        var game = this;
        ScoreKeeper.instance.SendLevelLog();
        Evvivan.instance.SaveProfile();
        if (state.day == 5)
        {
            Instantiate(PrefabsChinaShop.instance.guiWeekSummary);
        }
        else
        {
            state.AdvanceDay();
            game.LoadLevel(5);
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
