using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScratchRestart : GameRun
{
    [Fact]
    public void Scratch()
    {
        BootToMainMenu();
        UIManager.gameData.GameMode = PLAY_MODE_ENUM.Play_Mode_Story;
        UIManager.gameData.CurrentLevel = 1;
        SceneManager.LoadScene("Shooting2D");
        EngineLoop.Run(1);
        LevelManager first = LevelManager.Instance;
        LevelManager.Instance.Lose();
        EngineLoop.Step();
        int sp = UIManager.playerInfo.sp;
        GameObject.Find("MainGameResultPanel").GetComponent<MainGameResultUIManager>().Restart();
        EngineLoop.Run(5);
        System.Console.WriteLine("restart: new level " + (LevelManager.Instance != first) + " state " + LevelManager.Instance.GameState + " sp " + (LocalDataService.GetPlayerInfo().sp - sp) + " hud " + (GameObject.Find("MainGamePanel") != null) + " result " + (GameObject.Find("MainGameResultPanel") != null));
        LevelManager.Instance.Lose();
        EngineLoop.Step();
        GameObject.Find("MainGameResultPanel").GetComponent<MainGameResultUIManager>().BackToMenu();
        EngineLoop.Run(5);
        System.Console.WriteLine("back: menu " + (GameObject.Find("MainMenuPanel") != null) + " lastMapId " + MainMenuUIManager.lastMapId);
    }
}
