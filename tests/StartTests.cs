/*
 * Checks two ways into the game: Program.Main run with a scripted console must end on the lobby's
 * start screen, and loading a written save must leave the lobby and run.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void HostShowsTheStartScreen()
    {
        TestGame.Start();
        StringWriter output = new StringWriter();
        // The script runs five frames, prints the screen, then quits, so Main returns.
        Console.SetIn(new StringReader("frames 5\nscreen\nquit\n"));
        Console.SetOut(output);
        try
        {
            Program.Main();
        }
        finally
        {
            // Output goes back to standard out even if Main throws, so later tests don't write
            // into this StringWriter.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }

        Assert.Equal(RunStatus.GameStart, Game.Instance.RunStatus);
        Assert.True(Game.Instance.InLobby);
        Assert.Contains(") Lobby", output.ToString());
        Assert.Contains(") Load Game", output.ToString());
        Assert.Contains("[Basic Plus]", output.ToString());
    }

    [Fact]
    public void LoadingASaveRunsTheGame()
    {
        TestGame.Start();
        string path = TestGame.WriteSave("first", "GameSecond|100", "Planet|0|Home|0|1", "Planet|1|Far|8|0", "Player|1|Player|Ally");
        Game.Instance.DoLoadGame(path);
        TestGame.Frames(1);

        Assert.Equal(RunStatus.Running, Game.Instance.RunStatus);
        Assert.False(Game.Instance.InLobby);
        // The saved second 100 plus the one frame run gives 101.
        Assert.Equal(101, Game.Instance.GameSecond);
        Assert.Equal("Far", Game.Instance.planets[0].LinkedPlanets[0].Name);
        Assert.Equal("Ally", Game.Instance.players[1].Name);
        Assert.Null(TestGame.Find("Lobby"));
    }
}
