/*
 * Tests the game core through the test host. LoadGalaxy writes and loads a save; a test then sets
 * fields on the game or a player, calls the member under test and runs frames with
 * TestGame.Frames. Spawns, queued tasks and commands show up only once a frame has run the game's
 * cycle. A loaded game starts at game second 10 and each running frame adds one second, and many
 * expected values rest on that. One non-public spawn helper is called by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

public class CoreTests
{
    // Starts the game and loads a save of Count planets at game second 10: planet 0 is player
    // 0's, the others player 8's, each linked to the one before.
    private static Game LoadGalaxy(int Count)
    {
        TestGame.Start();
        // Worked line: i = 2 gives "Planet|2|P2|8|1", while i = 0 gives "Planet|0|P0|0|" with an
        // empty link.
        List<string> lines = new List<string> { "GameSecond|10" };
        for (int i = 0; i < Count; i++)
            lines.Add("Planet|" + i + "|P" + i + "|" + (i == 0 ? 0 : 8) + "|" + (i == 0 ? "" : (i - 1).ToString()));
        Game.Instance.DoLoadGame(TestGame.WriteSave("galaxy", lines.ToArray()));
        return Game.Instance;
    }

    private static List<ForegroundObject> AllObjects()
    {
        // Every object in the world, gathered planet by planet.
        return Game.Instance.planets.SelectMany(p => p.Objects).ToList();
    }

    [Fact]
    public void SpawnsBecomeObjectsOnTheNextCycle()
    {
        Game game = LoadGalaxy(30);
        // Expansion 1 must be on for the mining golem, as the third test shows when it is turned
        // off.
        game.Options.EnabledExpansions[1] = true;
        Player ai = game.players[8];
        // Worked spend: each unit costs one point here, so 5 points pay for all 3 marauders and 2
        // of the 8 resistance fighters, leaving 0. The golem and the rebel colony take no points.
        int points = 5;
        ai.SpawnMarauders(game.planets[3], ref points, 3, 60000);
        ai.SpawnResistanceFighters(game.planets[4], ref points, 8, 60000);
        ai.SpawnMiningGolem(game.planets[5]);
        ai.SpawnRebelColony(game.planets[6]);
        // The 7 objects (3 + 2 + 1 + 1) are expected to take the numbers just after this one, in
        // the frame that places them.
        int first = game.GlobalLastFGObjectNumber;
        Assert.Empty(AllObjects());

        TestGame.Frames(1);

        Assert.Equal(0, points);
        Assert.Equal(3, game.planets[3].Objects.Count);
        Assert.All(game.planets[3].Objects, fg => Assert.Equal(ForegroundObjectType.EnemyAttacker1, fg.UnitData.Immutable.Type));
        // All marauders share one position.
        Assert.Single(game.planets[3].Objects.Select(fg => fg.X + "," + fg.Y).Distinct());
        Assert.Equal(2, game.planets[4].Objects.Count);
        Assert.All(game.planets[4].Objects, fg => Assert.Equal(ForegroundObjectType.ResistanceFighter, fg.UnitData.Immutable.Type));
        ForegroundObject golem = game.planets[5].Objects.Single();
        Assert.Equal(ForegroundObjectType.MiningGolem, golem.UnitData.Immutable.Type);
        Assert.Equal(8, golem.UnitData.Player.Number);
        // The golem is announced with its planet's name and a 5:00 countdown.
        Assert.NotNull(TestGame.Find("Mining golem at P5 explodes in 5:00"));
        Assert.Equal(ForegroundObjectType.RebelColony, game.planets[6].Objects.Single().UnitData.Immutable.Type);
        // The rebel colony belongs to player 0, not to the AI that spawned it.
        Assert.Equal(0, game.planets[6].Objects.Single().UnitData.Player.Number);
        Assert.Equal(Enumerable.Range(first + 1, 7), AllObjects().Select(fg => fg.ObjectNumber).OrderBy(n => n));
    }

    [Fact]
    public void SpawnsNeedAPlanetAndTypesAndResistanceTypesGoInTurn()
    {
        Game game = LoadGalaxy(3);
        Player ai = game.players[8];
        int points = 3;
        // With no planet nothing spawns and no points are spent.
        ai.SpawnMarauders(null, ref points, 2, 1000);
        Assert.Equal(3, points);

        // Category 57's subtypes are the resistance fighter types; with an empty list nothing is
        // spent.
        List<ForegroundObjectType> types = ai.AIBuyCategoriesBase[57].SubTypes;
        types.Clear();
        ai.SpawnResistanceFighters(game.planets[2], ref points, 2, 1000);
        Assert.Equal(3, points);
        types.AddRange(new[] { ForegroundObjectType.EnemyAttacker1, ForegroundObjectType.ResistanceFighter, ForegroundObjectType.SpaceMine });
        points = 10;
        // With three types and 5 units asked for from 10 points, the 5 units follow the list's
        // order and repeat it (0, 1, 2, 0, 1), and 5 points are left.
        ai.SpawnResistanceFighters(game.planets[2], ref points, 5, 1000);
        Assert.Equal(5, points);
        TestGame.Frames(1);

        Assert.Equal(new[] { types[0], types[1], types[2], types[0], types[1] }, game.planets[2].Objects.Select(fg => fg.UnitData.Immutable.Type));
    }

    [Fact]
    public void GolemAndRebelNeedThirtyOpenPlanets()
    {
        // 31 planets with one obstacle and one offroad leave 29 open, one short of the 30 needed.
        // Neither unit spawns, yet both last-spawn seconds are set to 10.
        Game game = LoadGalaxy(31);
        game.planets[1].IsObstacle = true;
        game.planets[2].IsOffroad = true;
        game.Options.EnabledExpansions[1] = true;
        Player ai = game.players[8];
        ai.SpawnMiningGolem(game.planets[3]);
        ai.SpawnRebelColony(game.planets[3]);
        TestGame.Frames(1);
        Assert.Empty(AllObjects());
        Assert.Equal(10, ai.LastMiningGolemGameSecond);
        Assert.Equal(10, ai.LastRebelColonyGameSecond);

        // Clearing offroad makes 30 planets open, so the rebel colony spawns. The golem does not
        // spawn with expansion 1 off, but its last-spawn second still moves to 11.
        game.planets[2].IsOffroad = false;
        game.Options.EnabledExpansions[1] = false;
        ai.SpawnMiningGolem(game.planets[3]);
        ai.SpawnRebelColony(game.planets[3]);
        TestGame.Frames(1);
        Assert.Equal(ForegroundObjectType.RebelColony, AllObjects().Single().UnitData.Immutable.Type);
        Assert.Equal(11, ai.LastMiningGolemGameSecond);
    }

    /// <summary>
    /// Planet 0 is player 0's, planets 1 and 2 are player 8's, and planet 3 is an obstacle. The
    /// expected count grows with the level: 0 gives 1, 75 gives 2 and 150 gives 3. A player-ally
    /// enclave gets nothing without player 0's home command station.
    /// </summary>
    [Theory]
    [InlineData(MinorFactionStance.EnemyToAll, 0, false, 1)]
    [InlineData(MinorFactionStance.AIAlly, 150, false, 3)]
    [InlineData(MinorFactionStance.PlayerAlly, 75, true, 2)]
    [InlineData(MinorFactionStance.PlayerAlly, 75, false, 0)]
    public void RoamingEnclaveSpawnsOnItsStancesPlanets(MinorFactionStance Stance, int Level, bool HomeStation, int Expected)
    {
        Game game = LoadGalaxy(4);
        game.planets[3].IsObstacle = true;
        if (HomeStation)
            game.planets[0].OrbitalCommandStation = new ForegroundObject(-1, DatabaseContent.UnitTypes[(int)ForegroundObjectType.OrbitalCommandStationHome]);
        Player ai = game.players[9];
        ai.AIProgressionLevelEffective = Level;
        ai.RoamingEnclaveCounter = 5;
        // The helper is non-public, so it is called by reflection with the stance, the unit type
        // and player 9.
        typeof(Player).GetMethod("Helper_SpawnRoamingEnclave", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(ai, new object[] { Stance, ForegroundObjectType.EnemyAttacker1, 9 });
        TestGame.Frames(1);

        List<ForegroundObject> spawned = AllObjects();
        Assert.Equal(Expected, spawned.Count);
        // A spawn resets the counter from 5 to 0; when nothing spawns it stays at 5.
        Assert.Equal(Expected == 0 ? 5 : 0, ai.RoamingEnclaveCounter);
        // An enemy-to-all enclave is expected only on planet 1, an AI ally's on planets 1 or 2,
        // and a player ally's on planet 0; planet 3 is never used.
        int[] allowed = Stance == MinorFactionStance.EnemyToAll ? new[] { 1 } : Stance == MinorFactionStance.AIAlly ? new[] { 1, 2 } : new[] { 0 };
        Assert.All(spawned, fg => Assert.Contains(fg.CurrentPlanet.PlanetNumber, allowed));
        Assert.All(spawned, fg => Assert.Equal(9, fg.UnitData.Player.Number));
    }

    [Fact]
    public void ConstructionEventDataZeroesAndRollsOverOncePerSecond()
    {
        Game game = LoadGalaxy(1);
        Player human = game.players[0];
        ForegroundUnitType type = DatabaseContent.UnitTypes[(int)ForegroundObjectType.EnemyAttacker1];
        // Six objects gather 5 metal a second each. Object 0 is a repairer, objects 1 and 3 are
        // self-builders, and object 4 is a build queue. Objects 2 and 5 are reached only as
        // assisting objects of 1 and 4.
        ForegroundObject[] fgs = Enumerable.Range(0, 6).Select(i => new ForegroundObject(i, type)).ToArray();
        foreach (ForegroundObject fg in fgs)
            fg.PerSecondMetalGathered = 5;
        fgs[1].AssistingObjects = new List<ForegroundObject> { fgs[2] };
        fgs[4].AssistingObjects = new List<ForegroundObject> { fgs[5] };
        human.Repairers.Add(fgs[0]);
        human.SelfBuilders.AddRange(new[] { fgs[1], fgs[3] });
        human.HumanBuildQueues.Add(fgs[4]);
        human.CurrentActualMetalOutPerEvent = 7;

        // Without a resource event, pre- and post-compiling change nothing.
        human.PreCompileConstructionEventData();
        human.PostCompileConstructionEventData();
        Assert.All(fgs, fg => Assert.Equal(5, fg.PerSecondMetalGathered.IntValue));
        Assert.Equal(7, human.CurrentActualMetalOutPerEvent.IntValue);

        // After a resource event every object, assisting ones included, drops to 0, and the 7 per
        // event rolls into LastActualMetalOutPerEvent. A later PostCompile on its own keeps the
        // new 3, so the rollover happens once per event.
        human.HasHadResourceEvent = true;
        human.PreCompileConstructionEventData();
        human.PostCompileConstructionEventData();
        Assert.All(fgs, fg => Assert.Equal(0, fg.PerSecondMetalGathered.IntValue));
        Assert.Equal(7, human.LastActualMetalOutPerEvent.IntValue);
        Assert.Equal(0, human.CurrentActualMetalOutPerEvent.IntValue);
        human.CurrentActualMetalOutPerEvent = 3;
        human.PostCompileConstructionEventData();
        Assert.Equal(3, human.CurrentActualMetalOutPerEvent.IntValue);

        // Player 8, with no resource event set, keeps its 4.
        Player ai = game.players[8];
        ai.CurrentActualMetalOutPerEvent = 4;
        ai.PostCompileConstructionEventData();
        Assert.Equal(4, ai.CurrentActualMetalOutPerEvent.IntValue);
    }

    [Fact]
    public void QueuedTasksAndCommandBatchesRunOnTheGamesCycle()
    {
        Game game = LoadGalaxy(2);
        int ran = 0, lateRan = 0;
        Thread other = null;
        game.TaskQueue.EnqueueGeneralTask(GeneralParameterlessQueueItem.Create(delegate
        {
            ran++;
            // Another thread enqueues while the lock is busy: it waits, and its task runs next cycle.
            other = new Thread(() => game.TaskQueue.EnqueueGeneralTask(GeneralParameterlessQueueItem.Create(() => lateRan++)));
            other.Start();
            // The sleep gives the other thread time to reach its enqueue while this task is still
            // running.
            Thread.Sleep(50);
        }));
        GameCommand command = GameCommand.Create(GameCommandType.AIBuyShip, true);
        command.Fill(-1, (int)ForegroundObjectType.SpaceMine, 8, 1, 0, 0, -97);
        // The AI buy command queued alongside is expected to place one object on planet 1 in the
        // same frame.
        game.TaskQueue.EnqueueCommandsTask(RequestAICommandsQueueItem.Create(new[] { command }));
        Assert.Equal(0, ran);

        TestGame.Frames(1);
        // Join waits for the late enqueue to finish. The task it added has not run in this frame;
        // it runs in the next.
        other.Join();

        Assert.Equal(1, ran);
        Assert.Equal(0, lateRan);
        Assert.Single(game.planets[1].Objects);
        TestGame.Frames(1);
        Assert.Equal(1, lateRan);

        // A task that throws is removed with the lock released; the task after it runs next cycle.
        game.TaskQueue.EnqueueGeneralTask(GeneralParameterlessQueueItem.Create(() => throw new InvalidOperationException()));
        game.TaskQueue.EnqueueGeneralTask(GeneralParameterlessQueueItem.Create(() => ran++));
        // The exception escapes Frames, and the next frame runs the task queued after it.
        Assert.Throws<InvalidOperationException>(() => TestGame.Frames(1));
        TestGame.Frames(1);
        Assert.Equal(2, ran);
    }

    [Fact]
    public void FramesRunTheSimulationOnlyWhileRunningAndUnfrozen()
    {
        TestGame.Start();
        // Before a save is loaded, frames leave the game second at 0. After loading at second 10,
        // two frames reach 12; with FreezeGameLoop set, frames add nothing.
        TestGame.Frames(2);
        Assert.Equal(0, Game.Instance.GameSecond);
        Game game = LoadGalaxy(1);
        TestGame.Frames(2);
        Assert.Equal(12, game.GameSecond);
        game.FreezeGameLoop = true;
        TestGame.Frames(2);
        Assert.Equal(12, game.GameSecond);

        // Each call takes the next number. When IsGameHostNonSim is false the call throws, and the
        // counter stays where the last successful call left it.
        int number = game.GetNextFGObjectNumber();
        Assert.Equal(number + 1, game.GetNextFGObjectNumber());
        game.IsGameHostNonSim = false;
        Assert.Throws<System.Exception>(() => game.GetNextFGObjectNumber());
        Assert.Equal(number + 1, game.GlobalLastFGObjectNumber);

        // ResetLatency zeroes the consecutive turn count.
        game.ConsecutiveTurnCount = 4;
        game.ResetLatency();
        Assert.Equal(0, game.ConsecutiveTurnCount);
    }

    /// <summary>
    /// Worked wrap: 199999995 + 4 = 199999999 stays as it is. 199999995 + 5 = 200000000 becomes
    /// -2000000000. 199999999 + 6 = 200000005 becomes -1999999995, which is 5 past -2000000000.
    /// </summary>
    [Theory]
    [InlineData(199999995, 4, 199999999)]
    [InlineData(199999995, 5, -2000000000)]
    [InlineData(199999999, 6, -1999999995)]
    public void ShipHashWraps(int Start, int Value, int Expected)
    {
        TestGame.Start();
        Game.Instance.AggregateShipHash = Start;
        Game.Instance.AddToAggregateShipHash(Value);
        Assert.Equal(Expected, Game.Instance.AggregateShipHash);
    }

    [Fact]
    public void GameOverFixesTheDisplaySecondOnce()
    {
        Game game = LoadGalaxy(1);
        game.players[8].HideAITypeOnGalaxyStats = true;
        // Game over turns fog of war off and shows the AI type that was hidden.
        game.SetIsGameOver(true);
        Assert.Equal(FogOfWarType.None, game.Options.FowType);
        Assert.False(game.players[8].HideAITypeOnGalaxyStats);
        // Worked: the first call fixes the display second at 10. Five frames take the game second
        // to 15, and clearing then setting game over again does not move the display second. The
        // results file is expected to hold two lines, the last ending with 0:10.
        game.SetIsGameOver(true);
        TestGame.Frames(5);
        game.SetIsGameOver(false);
        game.SetIsGameOver(true);

        Assert.Equal(15, game.GameSecond);
        Assert.Equal(10, game.GameSecondDisplay);
        string[] log = File.ReadAllLines(Configuration.CurrentDirectory + "GameResults.txt");
        Assert.Equal(2, log.Length);
        Assert.EndsWith("0:10", log[1]);
    }

    [Fact]
    public void PendingPauseWaitsForTheTurnToCatchUp()
    {
        Game game = LoadGalaxy(1);
        // The pause waits while the processing turn is behind the turn.
        game.Turn = 3;
        game.ProcessingTurn = 2;
        game.IsPausing = true;
        TestGame.Frames(1);
        Assert.Equal(RunStatus.Running, game.RunStatus);

        // Once caught up, the game keeps running while a full run on the current turn is still
        // asked for.
        game.ProcessingTurn = 3;
        game.NextTurns.Add(1);
        game.DoFullRunOnCurrentTurn = true;
        TestGame.Frames(1);
        Assert.Equal(RunStatus.Running, game.RunStatus);

        // With the full run off, the pause takes effect and IsPausing clears.
        game.DoFullRunOnCurrentTurn = false;
        TestGame.Frames(1);
        Assert.Equal(RunStatus.Paused, game.RunStatus);
        Assert.False(game.IsPausing);
        // Worked: the three frames up to and including the pausing one took the second from 10 to
        // 13, and the two paused frames add nothing.
        TestGame.Frames(2);
        Assert.Equal(13, game.GameSecond);
    }

    [Fact]
    public void GameStartDropsTheSelectionAndRecentresOnlyWhenShown()
    {
        Game game = LoadGalaxy(1);
        ZenmevelRectangle box = ZenmevelRectangle.Create(1, 2, 3, 4);
        game.SelectionRectangle = box;
        game.SetViewportCenter(5, 6);
        // Pausing keeps the selection rectangle.
        game.SetRunStatus(RunStatus.Paused, true);
        Assert.Equal(box, game.SelectionRectangle);
        // GameStart clears the selection to all -1; with false, the viewport stays where it was.
        game.SetRunStatus(RunStatus.GameStart, false);
        Assert.Equal(ZenmevelRectangle.Create(-1, -1, -1, -1), game.SelectionRectangle);
        Assert.Equal(5, game.ViewportCenterX);
        // With true, GameStart recentres the viewport on 0, 0.
        game.SetRunStatus(RunStatus.GameStart, true);
        Assert.Equal(0, game.ViewportCenterX);
        Assert.Equal(0, game.ViewportCenterY);
    }
}
