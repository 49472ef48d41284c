using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    // What a click changes is drawn the frame after.
    private static void Pick(string Text)
    {
        TestGame.ClickOn(Text);
        TestGame.Frames(1);
    }

    [Fact]
    public void HostChoosesTypeDifficultyColourAndHandicapForPlayer8()
    {
        TestGame.Start();
        TestGame.Frames(1);
        Assert.Null(TestGame.Find("No secondary type"));

        Pick("Basic Plus");
        Pick("Turtle");
        Pick("7 Normal");
        Pick("9 Very hard");
        Pick("100%");
        Pick("90%");
        Pick("texture");
        Pick("texture"); // the open list's first colour

        Player player = Game.Instance.players[8];
        Assert.Equal("Turtle 9 (90%)", player.Name);
        Assert.Equal(Player.AvailableColors[0], player.Color);
        Assert.Equal("Basic Plus 7", Game.Instance.players[9].Name);

        Game.Instance.Options.EnabledExpansions[ExpansionIndex.Option_IDSplittingAndStealing] = true;
        TestGame.Frames(1);
        Pick("No secondary type");
        Pick("Raid");
        Assert.Equal("Turtle / Raid 9 (90%)", player.Name);
    }

    [Fact]
    public void ChangeRulesHostOnlyNoSelectionAndSecondaryType()
    {
        TestGame.Start();
        TestGame.Frames(1);
        LobbyAIPlayerControlSet row = LobbyPlayer.Instance.AIPlayerControlSets[0];
        Player player = Game.Instance.players[8];

        // Off the host nothing changes.
        Game.Instance.IsGameHostNonSim = false;
        row.PlayerHandicapSelect.SetSelectedItem(50);
        row.HandleChangeToAIPlayer();
        Assert.Equal(100, player.HandicapInteger);
        Game.Instance.IsGameHostNonSim = true;

        // No selection gives Embarassing and moves the select to its first item.
        row.PlayerAITypeSelect.SetSelectedItem(null);
        row.HandleChangeToAIPlayer();
        Assert.Same(AITypeData.Dictionary[(int)AIType.Embarassing], player.AITypeData);
        Assert.Same(AITypeData.WorkingList[0], row.PlayerAITypeSelect.GetSelectedItem());

        // The secondary type is mixed in only with the expansion on.
        row.PlayerSecondaryAITypeSelect.SetSelectedItem(AITypeData.Dictionary[(int)AIType.Raid]);
        row.HandleChangeToAIPlayer();
        Assert.Equal(new List<AIType> { AIType.Random }, player.AITypeData.AITypes);
        Game.Instance.Options.EnabledExpansions[ExpansionIndex.Option_IDSplittingAndStealing] = true;
        row.HandleChangeToAIPlayer();
        Assert.Equal(new List<AIType> { AIType.Random, AIType.Raid }, player.AITypeData.AITypes);

        // A preset lock on the type keeps the secondary select shut through the frames.
        row.Accessibility_AIType = LobbySettingAccessibility.ShowButLock;
        TestGame.Frames(1);
        Pick("Raid");
        Assert.Null(TestGame.Find("Turtle"));
        row.Accessibility_AIType = LobbySettingAccessibility.Normal;
    }
}
