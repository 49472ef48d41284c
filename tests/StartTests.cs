using Xunit;

public class StartTests
{
    [Fact]
    public void StartScreenShowsLobbyAndLoadMenu()
    {
        TestGame.Start();
        TestGame.Frames(5);

        Assert.Equal(RunStatus.GameStart, Game.Instance.RunStatus);
        Assert.True(Game.Instance.InLobby);
        Assert.NotNull(TestGame.Find("Lobby"));
        Assert.NotNull(TestGame.Find("Load Game"));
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
        Assert.Equal(101, Game.Instance.GameSecond);
        Assert.Equal("Far", Game.Instance.planets[0].LinkedPlanets[0].Name);
        Assert.Equal("Ally", Game.Instance.players[1].Name);
        Assert.Null(TestGame.Find("Lobby"));
    }
}
