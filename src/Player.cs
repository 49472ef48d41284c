/*
 * Chooses where minor-faction and neutral units appear and asks the game to create them through
 * AIBuyShip commands, and resets or rolls over per-event metal figures around construction events.
 * Every spawn method makes its random draws before checking IsGameHostNonSim, so the draws on
 * GameRandomSim never depend on whether this machine is the host, and only the host actually
 * requests the command. Marauders and resistance fighters take a points budget by ref and pay one
 * point per unit. Mining golems and rebel colonies need at least 30 usable planets. The Pre and
 * Post construction methods bracket a construction event: Pre zeroes the gathered-metal rates, and
 * Post moves the current metal-out figure into the last one.
 */
using UnityEngine;

public partial class Player {
        private void Helper_SpawnRoamingEnclave(MinorFactionStance MinorFactionStance, ForegroundObjectType TypeToSpawn, int PlayerNumberToSpawnUnder) {
            // The shared list is cleared before use and again after spawning, so values from an
            // earlier call never leak into this one.
            var PossibleSpawnPlanets = CheckForRoamingEnclaveSpawn_PossibleSpawnPlanets;
            PossibleSpawnPlanets.Clear();
            Planet Planet = null;
            for (int i = 0; i < Game.Instance.planets.Count; i++) {
                Planet = Game.Instance.planets[i];
                if (Planet.IsObstacle || Planet.IsOffroad) {
                    continue;
                }
                if (MinorFactionStance == MinorFactionStance.EnemyToAll) {
                    // For EnemyToAll, a planet qualifies only if its controller number is 8 or
                    // higher and at least one linked planet has a controller below 8. The break
                    // adds each planet at most once.
                    if (Planet.ControllingPlayer < 8) continue;

                    foreach (var Adjacent in Planet.LinkedPlanets) {
                        if (Adjacent.ControllingPlayer < 8) {
                            PossibleSpawnPlanets.Add(Planet);
                            break;
                        }
                    }
                }
                else if (MinorFactionStance == MinorFactionStance.AIAlly) {
                    if (Planet.ControllingPlayer >= 8) {    //really bad way to figure out it's an AI, but coding an extra function in to do checks isn't worth it
                        PossibleSpawnPlanets.Add(Planet);
                    }
                }
                else if (MinorFactionStance == MinorFactionStance.PlayerAlly) {
                    // For PlayerAlly, a planet qualifies only if its orbital command station is
                    // the home type. Any other stance leaves the list empty.
                    if (Planet.OrbitalCommandStation != null && Planet.OrbitalCommandStation.UnitData.Immutable.Type == ForegroundObjectType.OrbitalCommandStationHome) {
                        PossibleSpawnPlanets.Add(Planet);
                    }
                }
            }
            if (PossibleSpawnPlanets.Count>0) {
                // Integer division sets the count. For example, a level of 160 gives 1 + 2 = 3
                // units, and any level below 75 gives 1.
                int NumberToSpawn = 1+AIProgressionLevelEffective / 75;
                // The point is drawn once, so every unit spawned in this call shares the same
                // position.
                ZenmevelPoint SpawnAtPoint = Mat.GetRandomPointFromCircleCenter(Game.Instance.GameRandomSim, ZenmevelPoint.ZeroZeroInstance, 50000, 70000, false);

                for (int j = 0; j < NumberToSpawn; j++) {
                    Planet TargetPlanet;
                    // With a single candidate, no random number is drawn for the choice.
                    if (PossibleSpawnPlanets.Count == 1) {
                        TargetPlanet = PossibleSpawnPlanets[0];
                    }
                    else {
                        TargetPlanet = PossibleSpawnPlanets[Game.Instance.GameRandomSim.Next(0, PossibleSpawnPlanets.Count)];
                    }
                    if (Game.Instance.IsGameHostNonSim) {
                        GameCommand Command = GameCommand.Create(GameCommandType.AIBuyShip, false);
                        // The owning player comes from the caller, unlike the other spawn methods,
                        // which use a fixed player number.
                        Command.Fill(-1, (int)TypeToSpawn, PlayerNumberToSpawnUnder, TargetPlanet.PlanetNumber, SpawnAtPoint.X, SpawnAtPoint.Y, -97);
                        Game.Instance.RequestGameCommand(Command);
                    }
                }
                PossibleSpawnPlanets.Clear();
                // The counter resets only when at least one planet qualified. If nothing
                // qualified, it keeps its value.
                RoamingEnclaveCounter = 0;
            }
        }

        public void SpawnMarauders(Planet TargetPlanet, ref int PointsToSpend, int DesiredNumber, int DeepSpaceDistanceUsed) {
            // When the category has no subtypes or there is no target, the method returns before
            // spending points or drawing random numbers.
            Buy category = AIBuyCategoriesBase[56];
            if (category.SubTypes.Count == 0) return;
            if (TargetPlanet == null) return;


            int NumberToSpawn = DesiredNumber;
            // Each unit costs one point. For example, a desired 5 with 3 points spawns 3 and
            // leaves 0, while a desired 2 with 3 points spawns 2 and leaves 1.
            if (NumberToSpawn > PointsToSpend) NumberToSpawn = PointsToSpend;
            PointsToSpend = PointsToSpend - NumberToSpawn;


            // Places the group on a circle of radius DeepSpaceDistanceUsed around the origin at a
            // whole-degree angle. For example, a distance of 10000 at 90 degrees gives roughly (0,
            // 10000).
            FInt AngleRadians = Mat.DegreesToRadiansF(Game.Instance.GameRandomSim.Next(0, 360));
            ZenmevelPoint TargetPoint = ZenmevelPoint.Create(0, 0);
            TargetPoint.Y += (DeepSpaceDistanceUsed * Mat.Sin(AngleRadians)).IntValue;
            TargetPoint.X += (DeepSpaceDistanceUsed * Mat.Cos(AngleRadians)).IntValue;
            for (int i = 0; i < NumberToSpawn; i++)
            {
                // Each unit's type is drawn independently, so the same subtype can repeat.
                ForegroundObjectType TypeToSpawn = category.SubTypes[Game.Instance.GameRandomSim.Next(0, category.SubTypes.Count)];
                if (Game.Instance.IsGameHostNonSim)
                {
                    GameCommand Command = GameCommand.Create(GameCommandType.AIBuyShip, false);
                    Command.Fill(-1, (int)TypeToSpawn, 0, TargetPlanet.PlanetNumber, TargetPoint.X, TargetPoint.Y, -97);
                    Game.Instance.RequestGameCommand(Command);
                }
            }
        }
    /// <summary>
    /// Works like SpawnMarauders with the same budget rule and placement, but it draws on category
    /// 57 and picks types in order instead of at random.
    /// </summary>
    public void SpawnResistanceFighters(Planet TargetPlanet, ref int PointsToSpend, int DesiredNumber, int DeepSpaceDistanceUsed) {
        Buy category = AIBuyCategoriesBase[57];
        if (category.SubTypes.Count == 0) return;
        if (TargetPlanet == null) return;


        int NumberToSpawn = DesiredNumber;
        if (NumberToSpawn > PointsToSpend) NumberToSpawn = PointsToSpend;
        PointsToSpend = PointsToSpend - NumberToSpawn;


        FInt AngleRadians = Mat.DegreesToRadiansF(Game.Instance.GameRandomSim.Next(0, 360));
        ZenmevelPoint TargetPoint = ZenmevelPoint.Create(0, 0);
        TargetPoint.Y += (DeepSpaceDistanceUsed * Mat.Sin(AngleRadians)).IntValue;
        TargetPoint.X += (DeepSpaceDistanceUsed * Mat.Cos(AngleRadians)).IntValue;
        for (int i = 0; i < NumberToSpawn; i++) {
            // Cycles through the subtypes in order. For example, 3 subtypes and 5 units give
            // indexes 0, 1, 2, 0, 1.
            ForegroundObjectType TypeToSpawn = category.SubTypes[i % category.SubTypes.Count];
            if (Game.Instance.IsGameHostNonSim) {
                GameCommand Command = GameCommand.Create(GameCommandType.AIBuyShip, false);
                Command.Fill(-1, (int)TypeToSpawn, 0, TargetPlanet.PlanetNumber, TargetPoint.X, TargetPoint.Y, -97);
                Game.Instance.RequestGameCommand(Command);
            }
        }
    }

    public void SpawnMiningGolem(Planet TargetPlanet) {
        // The timestamp is recorded before any early return, so a call that spawns nothing still
        // updates it.
        LastMiningGolemGameSecond = Game.Instance.GameSecond;
        if (!Game.Instance.Options.EnabledExpansions[1]) return;
        int TotalPlanetCount = 0;
        Planet planet = null;
        for (int i = 0; i < Game.Instance.planets.Count; i++) {
            planet = Game.Instance.planets[i];
            if(planet.IsObstacle || planet.IsOffroad) {
                continue;
            }
            TotalPlanetCount++;
        }
        // With fewer than 30 usable planets, the method returns before drawing any random numbers.
        if (TotalPlanetCount < 30) return;
        // Distance and angle together place the golem on a ring around the origin, farther out
        // than a rebel colony.
        int distance = Game.Instance.GameRandomSim.Next(26666, 80000);
        FInt AngleRadians = Mat.DegreesToRadiansF(Game.Instance.GameRandomSim.Next(0, 360));
        ZenmevelPoint TargetPoint = ZenmevelPoint.Create(0, 0);
        TargetPoint.Y += (distance * Mat.Sin(AngleRadians)).IntValue;
        TargetPoint.X += (distance * Mat.Cos(AngleRadians)).IntValue;
        if (Game.Instance.IsGameHostNonSim) {
            GameCommand Command = GameCommand.Create(GameCommandType.AIBuyShip, false);
            // The golem is spawned under player 8.
            Command.Fill(-1, (int)ForegroundObjectType.MiningGolem, 8, TargetPlanet.PlanetNumber, TargetPoint.X, TargetPoint.Y, -97);
            Game.Instance.RequestGameCommand(Command);
        }
    }

    public void SpawnRebelColony(Planet TargetPlanet) {
        // Works like SpawnMiningGolem without the expansion check, and spawns closer to the origin
        // under player 0.
        LastRebelColonyGameSecond = Game.Instance.GameSecond;
        int TotalPlanetCount = 0;
        Planet planet = null;
        for (int i = 0; i < Game.Instance.planets.Count; i++) {
            planet = Game.Instance.planets[i];
            if (planet.IsObstacle || planet.IsOffroad) {
                continue;
            }
            TotalPlanetCount++;
        }
        if (TotalPlanetCount < 30) return;
        int distance = Game.Instance.GameRandomSim.Next(100, 40000);
        FInt AngleRadians = Mat.DegreesToRadiansF(Game.Instance.GameRandomSim.Next(0, 360));
        ZenmevelPoint TargetPoint = ZenmevelPoint.Create(0, 0);
        TargetPoint.Y += (distance* Mat.Sin(AngleRadians)).IntValue;
        TargetPoint.X += (distance * Mat.Cos(AngleRadians)).IntValue;
        if (Game.Instance.IsGameHostNonSim) {
            GameCommand Command = GameCommand.Create(GameCommandType.AIBuyShip, false);
            Command.Fill(-1, (int)ForegroundObjectType.RebelColony, 0, TargetPlanet.PlanetNumber, TargetPoint.X, TargetPoint.Y, -97);
            Game.Instance.RequestGameCommand(Command);
        }
    }

    public void PreCompileConstructionEventData() {
        // AI players always pass this guard. Other players pass only after HasHadResourceEvent is
        // set.
        if (!HasHadResourceEvent && Type != PlayerType.AI) return;

        // Zeroes PerSecondMetalGathered on repairers, self-builders, human build queues and their
        // assisting objects, ahead of the construction event.
        foreach (ForegroundObject Repairer in Repairers) {
            Repairer.PerSecondMetalGathered = Mat.Zero;
        }


        ForegroundObject builder;
        for (int i = 0; i < SelfBuilders.Count; i++) {
            builder = SelfBuilders[i];
            builder.PerSecondMetalGathered = Mat.Zero;


            // AssistingObjects can be null, so it is checked before the loop.
            if (builder.AssistingObjects != null) {
                for (int j = 0; j < builder.AssistingObjects.Count; j++) {
                    ForegroundObject AssistingObject = builder.AssistingObjects[j];
                    AssistingObject.PerSecondMetalGathered = Mat.Zero;
                }
            }
        }


        foreach (ForegroundObject HumanBuildQueue in HumanBuildQueues) {
            HumanBuildQueue.PerSecondMetalGathered = Mat.Zero;

            if (HumanBuildQueue.AssistingObjects != null) {
                for (int j = 0; j < HumanBuildQueue.AssistingObjects.Count; j++) {
                    ForegroundObject AssistingObject = HumanBuildQueue.AssistingObjects[j];
                    AssistingObject.PerSecondMetalGathered = Mat.Zero;
                }
            }
        }
    }


    public void PostCompileConstructionEventData() {
        if (!HasHadResourceEvent && Type != PlayerType.AI) {
            return;
        }

        // AI players pass the first guard but change nothing here.
        if (Type != PlayerType.AI)
        {
            // The rollover happens at most once per game second. A second call in the same second
            // leaves both the current and last figures untouched.
            if (LastConstructionEventGameSecond < Game.Instance.GameSecond)
            {
                LastConstructionEventGameSecond = Game.Instance.GameSecond;
                LastActualMetalOutPerEvent = CurrentActualMetalOutPerEvent;
                CurrentActualMetalOutPerEvent = Mat.Zero;
            }
        }
    }
}
