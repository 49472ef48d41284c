/*
 * A single lobby window with one row for each AI player, built in SubclassInit for players 8 and
 * 9. Before each show, SubclassPreShow copies each player's AI types, difficulty, colour and
 * handicap into that row's selectors. On every GUI frame, PerformPreGUILogic hides the window when
 * there is no game or the game has left the lobby. SubclassPreRender repositions both rows and
 * then refreshes the window from its controls.
 */
using UnityEngine;

/// <summary>
/// The lobby window: one row of controls for each AI player, [0] for player 8 and [1] for
/// player 9. It shows while the game is in the lobby.
/// </summary>
public class LobbyPlayer : AbstractZenmevelWindow
{
    public static LobbyPlayer Instance = new LobbyPlayer();

    public LobbyAIPlayerControlSet[] AIPlayerControlSets = new LobbyAIPlayerControlSet[2];

    private LobbyPlayer()
        : base(WindowOrderTier.Bottom)
    {
        this.AllowsDragging = false;
        this.Bounds = new Rect(10, 10, 0, 0);
    }

    protected override void SubclassReinitializeForNewGame()
    {
    }

    protected override void SubclassInit()
    {
        ToolbarText = Language.Current.GetValue("WindowHeader_Lobby");
        BeginRow();
        AIPlayerControlSets[0] = new LobbyAIPlayerControlSet(this, 8);
        EndRow();
        BeginRow();
        AIPlayerControlSets[1] = new LobbyAIPlayerControlSet(this, 9);
        EndRow();
        SetFromControls();
    }

    /// <summary>
    /// Each row starts from its player's current values.
    /// </summary>
    protected override void SubclassPreShow()
    {
        for (int i = 0; i < AIPlayerControlSets.Length; i++)
        {
            LobbyAIPlayerControlSet set = AIPlayerControlSets[i];
            Player player = Game.Instance.players[set.PlayerNumber];
            // The first AI type is read without a check, so each player needs at least one. The
            // secondary selector is set to null when the player has only one type.
            set.PlayerAITypeSelect.SetSelectedItem(AITypeData.Dictionary[(int)player.AITypeData.AITypes[0]]);
            set.PlayerSecondaryAITypeSelect.SetSelectedItem(player.AITypeData.AITypes.Count > 1 ? AITypeData.Dictionary[(int)player.AITypeData.AITypes[1]] : null);
            // Runs after the AI type selectors are set and before difficulty, colour and handicap;
            // the flag is true only for row 0.
            set.Initialize(i == 0);
            set.PlayerAIDifficultySelect.SetSelectedItem(player.AIDifficulty);
            set.PlayerColorSelect.SetSelectedItem(player.Color);
            set.PlayerHandicapSelect.SetSelectedItem(player.HandicapInteger);
        }
    }

    public override void PerformPreGUILogic()
    {
        if (Game.Instance == null || !Game.Instance.InLobby)
            ShouldBeDrawnNextGUIFrame = false;
    }

    protected override bool SubclassPreRender()
    {
        AIPlayerControlSets[0].UpdatePositionForPreRender();
        AIPlayerControlSets[1].UpdatePositionForPreRender();
        SetFromControls();
        return true;
    }
}
