/*
 * Checks the context menu for giving resources in two ways: by driving it as a player would, and
 * by calling its Refresh directly. StartGame loads a save of one planet and four players. Press
 * holds a key and runs two frames. Pick clicks the drawn control whose text matches and runs one
 * frame. Entries are found by their drawn text: buttons are in square brackets, and each player
 * marked to receive carries a leading '*'.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ContextMenuTests
{
    private static void StartGame()
    {
        TestGame.Start();
        // Besides player 0, players 1 and 2 are active humans and player 3 is inactive; the second
        // test expects only players 1 and 2 on the give screen.
        Game.Instance.DoLoadGame(TestGame.WriteSave("give", "Planet|0|Home|0", "Player|0|Player|Me|500",
            "Player|1|Player|Ally", "Player|2|Player|Bob", "Player|3|Inactive|Gone"));
        TestGame.Frames(1);
    }

    private static void Press(KeyCode Key)
    {
        Input.HoldKey(Key);
        // Two frames run, in keeping with Pick's rule that a change is drawn the frame after the
        // one that made it.
        TestGame.Frames(1);
        TestGame.Frames(1);
    }

    // What a click changes is drawn the frame after.
    private static void Pick(string Text, int Button = 0)
    {
        TestGame.ClickOn(Text, Button);
        TestGame.Frames(1);
    }

    [Fact]
    public void TabOpensMenuAndGivingMovesMetal()
    {
        StartGame();
        Input.SetMousePosition(600, 300);
        Press(KeyCode.Tab);
        Pick("[Give resources]");

        Assert.NotNull(TestGame.Find("[Ally]"));
        // The local player, player 0, is left off the list of receivers.
        Assert.Null(TestGame.Find("[Me]"));
        Pick("[Ally]");
        // The click marks player 1 and the key 3 marks player 2, so both entries then carry the
        // '*'.
        Press(KeyCode.Alpha3);
        Assert.NotNull(TestGame.Find("[*Ally]"));
        Assert.NotNull(TestGame.Find("[*Bob]"));

        // Worked amount: a right click takes 100 off but not below 0, and a left click adds 100,
        // so the four clicks go 0, 0, 100, 200, 100. Give then sends 100 to each marked player,
        // leaving player 0 with 500 - 2 × 100 = 300.
        Pick("[Metal:0]", 1);
        Pick("[Metal:0]");
        Pick("[Metal:100]");
        Pick("[Metal:200]", 1);
        Pick("[Give]");
        TestGame.Frames(2);
        Assert.Equal(300, Game.Instance.players[0].Metal);
        Assert.Equal(100, Game.Instance.players[1].Metal);
        Assert.Equal(100, Game.Instance.players[2].Metal);

        // The first Back returns to the top menu, where Give resources shows again; the second
        // Back closes the menu.
        Pick("[Back]");
        Assert.NotNull(TestGame.Find("[Give resources]"));
        Pick("[Back]");
        Assert.Null(TestGame.Find("[Give resources]"));
    }

    [Fact]
    public void RefreshRebuildsOnChangeAndListsOnlyOtherActiveHumans()
    {
        StartGame();
        GiveResourcesContextMenuItemSet give = GiveResourcesContextMenuItemSet.Instance;
        // Refresh(true) rebuilds and reports true. Refresh(false) reports true only when a marked
        // player or the amount changed since the last refresh, so a repeat call with nothing
        // changed gives false.
        Assert.True(give.Refresh(true));
        Assert.False(give.Refresh(false));
        give.IsIndicated_ByPlayerOrdinal[1] = true;
        Assert.True(give.Refresh(false));
        Assert.False(give.Refresh(false));
        give.AmountOfMetalToGive = 5;
        Assert.True(give.Refresh(false));
        Assert.True(TopLevelContextMenuItemSet.Instance.Refresh(true));
        Assert.False(TopLevelContextMenuItemSet.Instance.Refresh(false));

        // Players 1 and 2 only, each with its own toggle bind; then amount, give, back.
        KeyBindContextMenuItem[] players = give.MenuItems.Take(give.MenuItems.Count - 3).Cast<KeyBindContextMenuItem>().ToArray();
        // TrimStart drops the '*' that marking player 1 earlier in this test added.
        Assert.Equal(new[] { "Ally", "Bob" }, players.Select(p => p.Text.TrimStart('*')));
        // Each toggle bind is numbered one above its player's ordinal: player 1 gets
        // ToggleGivingToPlayer2 and player 2 gets ToggleGivingToPlayer3.
        Assert.Equal(new[] { KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer2, KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer3 },
            players.Select(p => p.Bind));
        // Index 2 is the amount entry, right after the two players, showing the 5 set above.
        Assert.Equal("Metal:5", give.MenuItems[2].Text);
    }
}
