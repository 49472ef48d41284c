using UnityEngine;

/// <summary>
/// The game's start, run by the engine: Awake sets up the game and opens the start screen,
/// Update runs a frame of the game and OnGUI runs the windows.
/// </summary>
public class MainCameraLogic : MonoBehaviour
{
    public static MainCameraLogic Instance;

    public GUISkin CurrentSkin;

    public void Awake()
    {
        Instance = this;
        CurrentSkin = new GUISkin();
        CurrentSkin.customStyles = new GUIStyle[(int)CustomGUIStyle.MAX];
        for (int i = 0; i < CurrentSkin.customStyles.Length; i++)
        {
            CurrentSkin.customStyles[i] = new GUIStyle();
            CurrentSkin.customStyles[i].name = ((CustomGUIStyle)i).ToString();
        }

        Language.LoadCurrent();
        DatabaseContent.Load();
        Game.Instance = new Game();
        ZenmevelGUIManager.Instance.Initialize();

        Game.Instance.InLobby = true;
        Game.Instance.SetRunStatus(RunStatus.GameStart, true);
        LobbyPlayer.Instance.Show();
        LoadGameMenu.Instance.Show();
    }

    public void Update()
    {
        Game.Instance.RunFrame();
    }

    public void OnGUI()
    {
        ZenmevelGUIManager.Instance.RunGUIFrame();
        DelayedRenderer.EndFrame();
    }
}
