/*
 * xUnit tests that drive the game's windows frame by frame through the TestGame helpers. Each test
 * starts a fresh game and loads a save built from pipe-separated record lines. It then advances
 * frames, finds drawn text by content, and checks the text's position or size or the game state
 * after a simulated click or hover. Frames must run after a load or a change before lookups,
 * because the windows only show what they have drawn since.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// Returns the screen rectangle of the text TestGame.Find matches; .Value throws when nothing
    /// matches, so a missing label fails the test right here.
    /// </summary>
    private static Rect At(string Text)
    {
        return TestGame.Find(Text).Value.Rect;
    }

    /// <summary>
    /// Counts every drawn entry whose text contains the fragment, so repeated lines such as one per
    /// wave are all counted.
    /// </summary>
    private static int Count(string Text)
    {
        return GUI.Drawn.Count(d => d.Text.Contains(Text));
    }

    [Fact]
    public void AlertsListWavesInArrivalOrderAndClicksJumpOrAct()
    {
        TestGame.Start();
        // The game stands at second 100 and waves are due at 160, 130 and 140, listed out of
        // order. The window must sort them as Mid (130, shown as 0:29 after a frame), the 7-ship
        // line (140), then Home (160, 0:59).
        Game.Instance.DoLoadGame(TestGame.WriteSave("waves", "GameSecond|100", "Planet|0|Home|0|1|1", "Planet|1|Far|8|0,2",
            "Planet|2|Mid|8|1|1", "Player|8|AI|Foe", "Wave|0|1|8|160|12", "Wave|2|1|8|130|5|EnemyAttacker1", "Wave|1|2|8|140|7", "Journal|0|50|1|1"));
        TestGame.Frames(1);

        Assert.True(At("Trial time remaining").y > ResourceWindow.Instance.Bounds.yMax);
        Assert.True(At("Trial time remaining").y < At("at Mid in 0:29").y);
        Assert.True(At("at Mid").y < At("7 ships arriving").y && At("7 ships arriving").y < At("at Home in 0:59").y);

        // Hovering over the Mid line for two frames brings up its detail text, checked through the
        // Raider label.
        Input.SetMousePosition(At("at Mid").x + 5, At("at Mid").y + 5);
        TestGame.Frames(2);
        Assert.NotNull(TestGame.Find("Raider"));

        // Left jumps and closes the galaxy view, right jumps and keeps it; a line without a planet does nothing.
        Game.Instance.ShowGalaxyView = true;
        TestGame.ClickOn("at Mid");
        Assert.Equal("Mid", Game.Instance.LocalCurrentPlanetNonSim.Name);
        Assert.False(Game.Instance.ShowGalaxyView);
        Game.Instance.ShowGalaxyView = true;
        TestGame.ClickOn("at Home", 1);
        Assert.Equal("Home", Game.Instance.LocalCurrentPlanetNonSim.Name);
        Assert.True(Game.Instance.ShowGalaxyView);
        TestGame.ClickOn("7 ships arriving");
        Assert.Equal("Home", Game.Instance.LocalCurrentPlanetNonSim.Name);

        // Right-clicking the journal line marks every unviewed entry as seen, and on the next
        // frame a window with a Close button is drawn.
        TestGame.ClickOn("New journal", 1);
        Assert.Empty(InGameStatsWindow.Instance.JournalEntriesNotViewedYet);
        TestGame.Frames(1);
        Assert.NotNull(TestGame.Find("[Close]"));
    }

    [Fact]
    public void AlertListRebuildsOncePerSecondWithCountdownsClampedAtZero()
    {
        TestGame.Start();
        // The game is at second 7300 while the limit below is 7000, so both countdowns would be
        // negative and must show 0:00 instead.
        Game.Instance.DoLoadGame(TestGame.WriteSave("late", "GameSecond|7300", "Planet|0|Home|0||1"));
        Game.Instance.Options.Campaign.IsDefender = true;
        Game.Instance.Options.Campaign.MaxGameSecond = 7000;
        TestGame.Frames(1);
        Assert.EndsWith(" 0:00]", TestGame.Find("Trial time remaining").Value.Text);
        Assert.EndsWith(" 0:00]", TestGame.Find("Defend for").Value.Text);

        Game.Instance.InboundWaves.Add(new InboundWave { ToPlanet = Game.Instance.planets[0], FromPlanet = Game.Instance.planets[0], PlayerNumber = 8, GameSecondToEmerge = 7400, TotalShipsInWave = 3 });
        // One GUI pass without advancing a frame does not show the new wave, because the list is
        // rebuilt only on the per-second step.
        GUI.BeginFrame();
        TestGame.Camera.OnGUI();
        Assert.Null(TestGame.Find("3 ships"));
        TestGame.Frames(1);
        Assert.NotNull(TestGame.Find("3 ships"));
        // The wave is due at 7400, 100 seconds after the load; with one frame per game second its
        // line has been dropped by the 99th frame.
        TestGame.Frames(98);
        Assert.Null(TestGame.Find("3 ships"));
    }

    [Fact]
    public void AlertWidthKeepsTheWidestOfTheLast12SecondsAndHeightCapsAt16Items()
    {
        TestGame.Start();
        List<string> lines = new List<string> { "GameSecond|100000", "Planet|0|Home|0||1", "Journal|0|50|0|1" };
        // Twenty waves carry 10 to 29 ships, all due 700 seconds ahead, which is more lines than
        // the window can hold.
        for (int i = 0; i < 20; i++)
            lines.Add("Wave|0|0|8|100700|" + (10 + i));
        Game.Instance.DoLoadGame(TestGame.WriteSave("many", lines.ToArray()));
        // Twelve game seconds fill the width history with this game's widths only.
        TestGame.Frames(12);
        float wide = At("Trial").width;
        // 14 wave lines plus the trial and journal lines fill the 16-item cap, and a [v] marker
        // takes the last row.
        Assert.Equal(14, Count("ships arriving"));
        // With rows 16 pixels high starting at 60, the last of 16 rows sits at 60 + 16*16 - 16 =
        // 300.
        Assert.Equal(60 + 16 * 16 - 16, At("[v]").y);

        // Dropping the journal line frees one row for a fifteenth wave. The width still keeps the
        // widest value seen over the last 12 seconds until one more frame passes.
        InGameStatsWindow.Instance.JournalEntriesNotViewedYet.Clear();
        TestGame.Frames(11);
        Assert.Equal(15, Count("ships arriving"));
        Assert.Equal(wide, At("Trial").width);
        TestGame.Frames(1);
        Assert.True(At("Trial").width < wide);
    }

    [Fact]
    public void MessagesShowTheFpsLineAndATutorialLineClickMovesOn()
    {
        TestGame.Start();
        Game.Instance.DoLoadGame(TestGame.WriteSave("msg", "GameSecond|10", "Planet|0|Home|0|"));
        Game.Instance.GameSettings.ShowFPSInChatLog = true;
        Game.Instance.CurrentTutorial = new Tutorial(new List<string> { "Step one", "Step two" });
        TestGame.Frames(2);
        Assert.NotNull(TestGame.Find("[FPS "));
        // The tutorial line's right edge plus 16 lands 15 pixels inside the screen width, so the
        // line is laid out from the right side.
        Assert.Equal(Screen.width - 10 - 5, (int)(At("Step one").xMax + 16));

        TestGame.ClickOn("Step one");
        TestGame.Frames(2);
        Assert.NotNull(TestGame.Find("Step two"));
    }

    [Fact]
    public void AMessageIsGoneAfter10Seconds()
    {
        TestGame.Start();
        Game.Instance.DoLoadGame(TestGame.WriteSave("msg", "GameSecond|10", "Planet|0|Home|0|"));
        TextLine line = new TextLine("", "Hello", FontType.ChatText, ColorMath.White, 700);
        ZenmevelGUIManager.Instance.LocalMessages.Add(line);
        TestGame.Frames(2);
        Assert.NotNull(TestGame.Find("Hello"));
        Assert.InRange((line.DisplayUntil - DateTime.Now).TotalSeconds, 9, 10);
        // Moving the deadline back 10 seconds puts it in the past, so the next frames drop the
        // line without waiting in real time.
        line.DisplayUntil = line.DisplayUntil.AddSeconds(-10);
        TestGame.Frames(2);
        Assert.Null(TestGame.Find("Hello"));
    }

    [Fact]
    public void LoadMenuSortsByDateDeletesAfterConfirmDumpsAndLoads()
    {
        TestGame.Start();
        string old = TestGame.WriteSave("old", "GameSecond|5", "Planet|0|Solo|0|");
        // Backdating the old file makes the date sort place it below the newer save.
        File.SetLastWriteTime(old, new DateTime(2020, 1, 1));
        string recent = TestGame.WriteSave("recent", "GameSecond|7", "Planet|0|Home|0|");
        TestGame.Frames(1);
        TestGame.ClickOn("[Sort by date]");
        TestGame.Frames(1);
        Assert.True(At("] recent").y < At("] old").y);

        TestGame.ClickOn("] old");
        TestGame.ClickOn("[Delete]");
        TestGame.Frames(1);
        // Delete only asks for confirmation; the file is removed when OK is clicked.
        Assert.True(File.Exists(old));
        TestGame.ClickOn("[OK]");
        Assert.False(File.Exists(old));
        TestGame.Frames(1);
        Assert.Null(TestGame.Find("] old"));

        // The Dump button appears only while DebugOutputOn is set.
        Assert.Null(TestGame.Find("[Dump]"));
        Game.Instance.DebugOutputOn = true;
        TestGame.ClickOn("] recent");
        TestGame.ClickOn("[Dump]");
        // The dump is written next to the save with a .dmp suffix and holds the save's lines
        // joined by \n.
        Assert.Equal("COMP test save\nGameSecond|7\nPlanet|0|Home|0|", File.ReadAllText(recent + ".dmp"));

        TestGame.ClickOn("[Load]");
        Assert.Equal(RunStatus.Running, Game.Instance.RunStatus);
        Assert.Equal("Home", Game.Instance.planets[0].Name);
    }

    [Fact]
    public void DeleteWantsExactlyOneSaveAndLoadingWorksOnlyFromTheStartScreen()
    {
        TestGame.Start();
        TestGame.WriteSave("a", "GameSecond|5", "Planet|0|A|0|");
        TestGame.WriteSave("b", "GameSecond|9", "Planet|0|B|0|");
        TestGame.Frames(1);
        TestGame.ClickOn("[Sort by date]");
        TestGame.Frames(1);
        // With nothing selected, Delete shows the exactly-one message instead of deleting.
        TestGame.ClickOn("[Delete]");
        TestGame.Frames(1);
        Assert.NotNull(TestGame.Find("Select exactly one save"));
        TestGame.ClickOn("[OK]");

        TestGame.ClickOn("] a");
        // Holding Control adds b to the selection, so two saves are selected and Delete refuses
        // again, leaving both files.
        Input.HoldKey(KeyCode.LeftControl);
        TestGame.ClickOn("] b");
        TestGame.ClickOn("[Delete]");
        TestGame.Frames(1);
        Assert.NotNull(TestGame.Find("Select exactly one save"));
        TestGame.ClickOn("[OK]");
        Assert.Equal(2, Directory.GetFiles(Configuration.CurrentDirectory + "Save/", "*.sav").Length);

        TestGame.ClickOn("] a");
        TestGame.ClickOn("[Load]");
        Assert.Equal("A", Game.Instance.planets[0].Name);
        // Once a game is running, loading b from the reopened menu leaves planet A in place, and
        // the menu stays set to draw next frame.
        LoadGameMenu.Instance.Show();
        TestGame.Frames(1);
        TestGame.ClickOn("] b");
        TestGame.ClickOn("[Load]");
        Assert.Equal("A", Game.Instance.planets[0].Name);
        Assert.True(LoadGameMenu.Instance.ShouldBeDrawnNextGUIFrame);
    }
}
