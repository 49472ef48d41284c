/*
 * Builds and shows a palette-style list of alert lines that sits under the resource window.
 * PerformPreGUILogic rebuilds the shared Game.Instance.incomingWaveInfo list at most once per game
 * second. It appends entries from many sources in a fixed order, and the window is drawn only
 * while that list is non-empty. SubclassPreRender then sizes the button set from the widest
 * message seen over the last twelve recorded seconds and at most sixteen rows, and hands the same
 * list to it. SubclassInit must run first, because it creates the button set and wires up the
 * click, mouseover and style handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertsWindow : AbstractZenmevelWindow
{
    /// <summary>
    /// Eagerly created single instance; the constructor is private, so this is the only instance
    /// created here.
    /// </summary>
    public static AlertsWindow Instance = new AlertsWindow();


    /// <summary>
    /// Text colours for alert categories, passed to IncomingWaveInfo below; they are public and
    /// static, so changing one recolours every alert built with it.
    /// </summary>
    public static Color GENERAL_LOW_PRIORITY_MESSAGE = ColorMath.LightestGray;
    public static Color HARMLESS_TEXT_MESSAGE = ColorMath.LightGreen;
    public static Color THREATENING_ENEMY_SHIPS_GLOBAL = ColorMath.LightViolet;
    public static Color ALLIED_ENEMY_SHIPS_GLOBAL = ColorMath.LightSkyBlue;
    public static Color HOME_COMMAND_STATION_ATTACKED = ColorMath.Red;
    public static Color OTHER_COMMAND_STATION_ATTACKED = ColorMath.LightRed;
    public static Color PRESENCE_ALERTS = ColorMath.IndianRed;
    public static Color WARP_ME = ColorMath.Orange;
    public static Color WARP_ALLY_OR_NEUTRAL = ColorMath.Yellow;
    public static Color INSTA_KILLS = ColorMath.OrangeRed;

    /// <summary>
    /// Null until SubclassInit runs; SubclassPreRender dereferences it without a check, so init
    /// must come first.
    /// </summary>
    private ZenmevelButtonSet<IncomingWaveInfo> buttonSet = null;
    /// <summary>
    /// Dragging is off because SubclassPreRender moves the window under the resource window on
    /// every render anyway.
    /// </summary>
    private AlertsWindow()
        : base(WindowOrderTier.Bottom)
    {
        this.IsPaletteStyleWindow = true;
        this.AllowsDragging = false;
    }
    /// <summary>
    /// Nothing to reset: the alert list lives on Game.Instance and is rebuilt from game state
    /// within a game second.
    /// </summary>
    protected override void SubclassReinitializeForNewGame()
    {
    }
    protected override void SubclassInit()
    {
        // The first delegate handles clicks and the second builds each row's content. On a click,
        // an item's ClickDelegate takes precedence over its Planet, and an item with neither does
        // nothing.
        this.buttonSet = this.AddButtonSet<IncomingWaveInfo>(300, 200, 16, null, delegate(IncomingWaveInfo ClickedItem, bool IsDoubleClick)
        {
            // Clicks that arrive with no game or no list are ignored rather than acting on a stale
            // item.
            if (Game.Instance == null || Game.Instance.incomingWaveInfo == null)
                return;
            
            // Only left and right clicks act; any other click type falls through both branches and
            // is ignored.
            if (ZenmevelMouseInput.NonGUIInstance.ForGUI_GetClickType() == ClickType.Left)
            {
                if (ClickedItem.ClickDelegate != null)
                    ClickedItem.ClickDelegate.Invoke();
                else if (ClickedItem.Planet != null)
                    Game.Instance.SetPlanet(ClickedItem.Planet, false, true);
            }
            else if (ZenmevelMouseInput.NonGUIInstance.ForGUI_GetClickType() == ClickType.Right)
            {
                // Right-click does the same as left-click, except that SetPlanet gets false
                // instead of true as its last argument.
                if (ClickedItem.ClickDelegate != null)
                    ClickedItem.ClickDelegate.Invoke();
                else if (ClickedItem.Planet != null)
                    Game.Instance.SetPlanet(ClickedItem.Planet, false, false);
            }
        }, delegate(IncomingWaveInfo ItemToDisplay)
        {
            // A fresh content object is filled in every time an item is drawn.
            ZenmevelGUIContent content = ZenmevelGUIContent.GetNextFree();
            // Text, font and colour all come from the item, so whatever built the IncomingWaveInfo
            // fully decides how the row looks.
            content.Text = ItemToDisplay.Message;
            content.TextFont = ItemToDisplay.MessageFont;
            content.TextMainColor = ItemToDisplay.MessageColor;
            return content;
        });
        // The item's own MouseoverDelegate runs first. The buy-type detail window opens only when
        // the item names a single-fleet ship type; None means no window.
        this.buttonSet.SetItemMouseoverDelegate(delegate (IncomingWaveInfo Item)
        {
            if (Item.MouseoverDelegate != null)
                Item.MouseoverDelegate.Invoke();
            if (Item.WaveSingleFleetShipType == ForegroundObjectType.None)
                return;
            // The ship type enum is cast to int to index FgPrototypes, so the enum's order must
            // match that table.
            BuyTypeDetailWindow.Instance.Show(DatabaseContent.FgPrototypes[(int)Item.WaveSingleFleetShipType].UnitData, true);
        });
        this.buttonSet.AlwaysShowScrollbar = false;
        // Rows are left-aligned, so alert texts of different lengths line up at the start.
        this.buttonSet.CenterTextHorizontally = false;

        // Every row uses the same MskEdge custom style. The style is looked up through CurrentSkin
        // on each call, so a skin change applies without rebuilding.
        this.buttonSet.SetGetGUIStyleForItemDelegate(delegate(IncomingWaveInfo Item) {
            return MainCameraLogic.Instance.CurrentSkin.customStyles[(int)CustomGUIStyle.MskEdge];
        }); 
        // Runs after the button set is fully configured, so the window is set up from the finished
        // controls.
        this.SetFromControls();
    }
    /// <summary>
    /// Decides every GUI frame whether the window draws, and rebuilds the alert list when a new
    /// game second has begun. Hidden states such as lobby, title screen, chart export or a
    /// HUD-suppressing window turn drawing off and skip all work.
    /// </summary>
    public override void PerformPreGUILogic()
    {
        if (Game.Instance == null || Game.Instance.InLobby || Game.Instance.IsExportingUnitRelativeChart || Game.Instance.RunStatus == RunStatus.TitleScreen || ZenmevelGUIManager.Instance.GetHasOpenGameHUDSuppressingWindow())
        {
            this.ShouldBeDrawnNextGUIFrame = false;
            return;
        }
        // In galaxy view the window is never turned on from here. If it was already showing,
        // rebuilding and the visibility check continue as normal.
        if (Game.Instance.ShowGalaxyView && !this.ShouldBeDrawnNextGUIFrame)
            return;

        // Created lazily so the Clear and Add calls below need no null checks.
        if (Game.Instance.incomingWaveInfo == null)
            Game.Instance.incomingWaveInfo = new List<IncomingWaveInfo>();
        
        // Throttles the rebuild to one per game second. For example, with GameSecond 41 and
        // LastWaveInfoGameSecond 40 the list is rebuilt and 41 is stored, so later frames in
        // second 41 keep the same list.
        if (Game.Instance.LastWaveInfoGameSecond < Game.Instance.GameSecond)
        {
            Game.Instance.LastWaveInfoGameSecond = Game.Instance.GameSecond;

            // The list is rebuilt from scratch, so an alert disappears at the first rebuild after
            // its condition stops holding.
            Game.Instance.incomingWaveInfo.Clear();

            int remainingTime;
            // Remaining trial time is clamped at zero. For example, MaxTrialTime 1800 at
            // GameSecond 1900 gives -100, which is shown as 0.
            if (Game.Instance.IsTrialModeEffective)
            {
                remainingTime = Game.Instance.Options.Campaign.MaxTrialTime - Game.Instance.GameSecond;
                if (remainingTime < 0)
                    remainingTime = 0;
                Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Current.GetValue("TrialRemaining") + " " + remainingTime.ToMinutesString(), GENERAL_LOW_PRIORITY_MESSAGE, Game.Instance.LocalCurrentPlanetNonSim));
            }

            // Defender games show the time left until MaxGameSecond, clamped at zero in the same
            // way as the trial timer.
            if (Game.Instance.Options.Campaign.IsDefender)
            {
                remainingTime = Game.Instance.Options.Campaign.MaxGameSecond - Game.Instance.GameSecond;
                if (remainingTime < 0)
                    remainingTime = 0;
                Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Current.GetValue("DefendRemaining") + " " + remainingTime.ToMinutesString(), GENERAL_LOW_PRIORITY_MESSAGE, Game.Instance.LocalCurrentPlanetNonSim));
            }

            // Reads the first eight player slots. Human players other than the one this process
            // shows the UI for are skipped; all other player types are still checked.
            for (int i = 0; i < 8; i++)
            {
                Player player = Game.Instance.players[i];
                if (player.Type == PlayerType.Player && player != Game.Instance.GetLocalPlayer(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor))
                    continue;

                // Only players with at least one hero ship get the unlock-point and build-queue
                // alerts.
                int newPoints;
                if (player.HumanHeroShips.Count > 0)
                {                    
                    newPoints = player.GetAvailableModuleUnlockPoints();
                    if (newPoints > 0)
                    {
                        // The click delegate checks the hero count again because it runs later,
                        // when the heroes may be gone. It switches the UI's local player before
                        // opening the unlock view. Since player is declared inside the loop body,
                        // each delegate captures its own player.
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(Language.Current.GetValue("HeroHasAdvancedToLevelAndHasUnlockPointsToSpend"), player.Name, player.ExperienceLevel, newPoints),
                            HARMLESS_TEXT_MESSAGE,
                            delegate { if (player.HumanHeroShips.Count <= 0) return; Game.Instance.SetUserInterfaceLocalPlayerNumber(player.Number, false); PerPlayerControlsWindow.Instance.ShowChampionUnlocks(player.HumanHeroShips); }));
                    }

                    // Looks for the first hero whose buy queue holds at least one item that some
                    // attachment point can mount. The result is one alert per player, pointing at
                    // that hero's planet.
                    bool foundABuildQueue = false;
                    Planet buildQueuePlanet = null;
                    for (int j = 0; j < player.HumanHeroShips.Count; j++)
                    {
                        ForegroundObject fg = player.HumanHeroShips[j];
                        
                        if (fg.BuyQueue == null)
                            continue;

                        //can't show build queue if assisting
                        bool skip = false;
                        // A hero is skipped if any of its assisting objects has a
                        // BuildAssistBoostRate above zero; assisting objects with a zero or
                        // negative rate do not cause a skip.
                        if (fg.AssistingObjects != null)
                        {
                            for (int a = 0; a < fg.AssistingObjects.Count; a++)
                            {
                                ForegroundObject assistingObject = fg.AssistingObjects[a];
                                if (assistingObject.UnitData.Immutable.BuildAssistBoostRate <= Mat.Zero)
                                    continue;
                                skip = true;
                                break;
                            }
                        }
                        if (skip)
                            continue;

                        for (int f = 0; f < fg.BuyQueue.Count; f++)
                        {
                            BuyQueueItem bq = fg.BuyQueue[f];
                            // An index of -1 means no attachment point can mount the item, so that
                            // item does not count as an active build.
                            if (fg.GetIndexOfLowestPriorityAttachmentPointCapableOfMounting(bq.TypeToBuild) == -1)
                                continue;
                            foundABuildQueue = true;
                            buildQueuePlanet = fg.CurrentPlanet;
                            break;
                        }
                        // Stops scanning heroes once one qualifies, so buildQueuePlanet is the
                        // first qualifying hero's planet.
                        if (foundABuildQueue)
                            break;
                    }

                    if (foundABuildQueue)
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(Language.Current.GetValue("ChampionBuildQueueActive"), player.Name), HARMLESS_TEXT_MESSAGE,
                            buildQueuePlanet));
                }
            }

            // Kept for the per-planet settings lookup inside the planet loop below.
            Player localPlayer = Game.Instance.GetLocalPlayer(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor);
            if (Game.Instance.LocalCurrentPlanetNonSim != null)
            {
                // Seconds shown are StalledUntil minus the current second. For example, 130 and
                // 100 give 30.
                if (Game.Instance.LocalCurrentPlanetNonSim.HumanCommandStationDeathRebuildStalledUntil > Game.Instance.GameSecond)
                {
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(
                        Language.Current.GetValue("HumanCommandStationsOnThisPlanetMayNotSelfBuildForXSeconds"), 
                        Game.Instance.LocalCurrentPlanetNonSim.HumanCommandStationDeathRebuildStalledUntil - Game.Instance.GameSecond),
                        THREATENING_ENEMY_SHIPS_GLOBAL, Game.Instance.LocalCurrentPlanetNonSim));
                }

                // Walks every HackerType from KnowledgeHacker up to MAX. The localisation key is
                // built from the enum name, so each type needs a matching
                // HackingType_<name>_PlanetDebuffTimeRemaining entry.
                for (HackerType h = HackerType.KnowledgeHacker; h < HackerType.MAX; h++)
                {
                    if (!Game.Instance.LocalCurrentPlanetNonSim.GetIsHackingDebuffActive(h))
                        continue;
                    // Active debuffs reporting negative seconds left are skipped.
                    int time = Game.Instance.LocalCurrentPlanetNonSim.GetSecondsLeftOnHackingDebuff(h);
                    if (time < 0)
                        continue;
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(Language.Current.GetValue("HackingType_" + h + "_PlanetDebuffTimeRemaining"), time.ToMinutesString()),
                        HARMLESS_TEXT_MESSAGE, Game.Instance.LocalCurrentPlanetNonSim));
                }
            }

            //journals, plot text, hacking status
            for (int i = 0; i < InGameStatsWindow.Instance.JournalEntriesNotViewedYet.Count; i++)
            {
                // entry is declared inside the loop, so each click delegate opens its own journal
                // entry.
                JournalEntry entry = InGameStatsWindow.Instance.JournalEntriesNotViewedYet[i];
                Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Current.GetValue("NewJournal") + ": " + entry.GetJournalShortTitle() + " (" + Language.Current.GetValue("ClickToRead") + ")",
                    HARMLESS_TEXT_MESSAGE,
                    delegate { InGameStatsWindow.Instance.ShowJournal(entry); }));
            }

            for (int i = 0; i < AIMinorFactionData.List.Count; i++)
            {
                AIMinorFactionData data = AIMinorFactionData.List[i];
                // A minor faction counts as active when its option value, indexed by faction type,
                // is above zero.
                if (Game.Instance.Options.AIMinorFactions[(int)data.Type] <= 0)//i.e., it's not active:
                    continue;
                data.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            }
            for (int i = 0; i < AIPlotData.List.Count; i++)
            {
                AIPlotData plotData = AIPlotData.List[i];
                // A plot is skipped only when both the first and second AI players have it at zero
                // or below.
                if (Game.Instance.Options.FirstAIPlayerPlots[(int)plotData.Type] <= 0 && 
                    Game.Instance.Options.SecondAIPlayerPlots[(int)plotData.Type] <= 0)//i.e., it's not active:
                    continue;
                plotData.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            }
            // These subsystems append their own alerts to the shared list; the order of these
            // calls decides where their entries appear.
            HackingLogic.Instance.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            SpecialForcesLogic.Instance.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            ThreatFleetLogic.Instance.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            StrategicReservesLogic.Instance.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            OffroadScenarioLogic.Instance.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            CounterChampionDirtyTricksLogic.Instance.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            SpecialLogic_CoreGameShenanigans.Instance.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            //Special: massive alerts
            if (Game.Instance.EnemyMassiveThreateningCountSim > 0)
            {
                // Shows the threatening count, then the total strength with thousands separators.
                // For example, a strength of 12345 is shown as 12,345.
                Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(
                        Game.Instance.EnemyMassiveThreateningCountSim +
                        Language.Warn_Massive1 +
                        Game.Instance.EnemyMassiveThreateningStrengthSim.IntValue.ToString("#,##0") +
                        Language.Warn_Massive2,
                        THREATENING_ENEMY_SHIPS_GLOBAL, Game.Instance.LocalCurrentPlanetNonSim));
            }
            //Special: swallowed alerts
            if (Game.Instance.EnemySwallowedCountSim > 0)
            {
                // Stays 0 when max health is not positive, which avoids dividing by zero. For
                // example, health 250 of 1000 gives 25, and ToString("0") shows it as 25.
                double percentHealth = 0;
                if (Game.Instance.EnemySwallowedMaxHealthSim > 0)
                    percentHealth = (double)Game.Instance.EnemySwallowedHealthSim / Game.Instance.EnemySwallowedMaxHealthSim * 100;
                
                Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(
                        Game.Instance.EnemySwallowedCountSim +
                        Language.Warn_Swallow1 +
                        percentHealth.ToString("0") +
                        Language.Warn_Swallow2,
                        INSTA_KILLS, Game.Instance.LocalCurrentPlanetNonSim));
            }

            // First pass over planets: colony and command alerts, unit-presence alerts and
            // per-planet settings.
            for (int i = 0; i < Game.Instance.planets.Count; i++)
            {
                Planet planet = Game.Instance.planets[i];
                // A DecolonizingAtGameSecond above zero marks a scheduled decolonization; the
                // countdown is that second minus the current one.
                if (planet.DecolonizingAtGameSecond > 0)
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(Language.Current.GetValue("DecolonizationAlert"), (planet.DecolonizingAtGameSecond - Game.Instance.GameSecond).ToMinutesString()), OTHER_COMMAND_STATION_ATTACKED, planet));
                // A command hit counts as recent when it is non-negative and within the last 12
                // seconds. At GameSecond 100, hits at seconds 88 to 100 qualify.
                if (planet.LastLocalPlayerCommandHitNonSim >= 0 && planet.LastLocalPlayerCommandHitNonSim >= Game.Instance.GameSecond - 12)
                {
                    // A home planet held by a non-negative controller gets the home warning.
                    // Otherwise a missing orbital command station means lost, and a present one
                    // means under attack.
                    if (planet.PlayerHomePlanet == planet.ControllingPlayer && planet.ControllingPlayer >= 0)
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_Home + " (" + planet.Name + ")", HOME_COMMAND_STATION_ATTACKED, planet));
                    else if (planet.OrbitalCommandStation == null)
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(planet.Name + " " + Language.Warn_CmdLost, OTHER_COMMAND_STATION_ATTACKED, planet));
                    else
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(planet.Name + " " + Language.Warn_CmdAttack, OTHER_COMMAND_STATION_ATTACKED, planet));
                }

                // The icon pair is picked by the controller: exactly the local player, then same
                // team, then everyone else. The exact match is tested first so the local player
                // does not fall into the ally case.
                GameImage useImage;
                GameImage useBorderImage;
                if (planet.ControllingPlayer == Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor))
                {
                    useImage = ScoreDisplay.playerMeImage;
                    useBorderImage = ScoreDisplay.playerMeBorderImage;
                }
                else if (Player.AreSameTeam(planet.ControllingPlayer, Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor)))
                {
                    useImage = ScoreDisplay.playerAllyImage;
                    useBorderImage = ScoreDisplay.playerAllyBorderImage;
                }
                else
                {
                    useImage = ScoreDisplay.playerEnemyImage;
                    useBorderImage = ScoreDisplay.playerEnemyBorderImage;
                }

                // Marauder alerts use the TeamUnits[0] rollup and appear only for planets whose
                // controller is on the local team.
                if (Player.AreSameTeam(planet.ControllingPlayer, Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor)))
                {
                    PlanetUnitRollup rollupLocal = planet.TeamUnits[0];
                    if (rollupLocal.EnemyMarauders.Count > 0)
                    {
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(rollupLocal.EnemyMarauders.Count + " " + Language.Warn_Marauders + " " + planet.Name,
                            useImage, useBorderImage, planet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[planet.ControllingPlayer].Color, null, null, ColorMath.White, planet, THREATENING_ENEMY_SHIPS_GLOBAL));
                    }
                }

                // One alert per mining golem. Time left is the explosion delay minus the golem's
                // age; for example, 600 - (500 - 200) gives 300.
                if (planet.FgMiningGolems.Count > 0)
                {
                    for (int f = 0; f < planet.FgMiningGolems.Count; f++)
                    {
                        ForegroundObject fg = planet.FgMiningGolems[f];
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_MiningGolem1 + planet.Name + Language.Warn_MiningGolem2 + (fg.UnitData.Immutable.PlanetOnlyNuclearExplosionAfterSeconds - (Game.Instance.GameSecond - fg.ExistedSinceGameSecond)).ToMinutesString(),
                            useImage, useBorderImage, planet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[planet.ControllingPlayer].Color, null, null, ColorMath.White, planet, THREATENING_ENEMY_SHIPS_GLOBAL));
                    }
                }

                // Only colonies with a non-zero cloak fail count are reported.
                if (planet.FgRebellingColonies.Count > 0)
                {
                    int timeLeft = 0;
                    for (int f = 0; f < planet.FgRebellingColonies.Count; f++)
                    {
                        ForegroundObject fg = planet.FgRebellingColonies[f];
                        if (fg.InvisibilityCloakFailCount == 0)
                            continue;
                        // A positive remainder shows a countdown; zero or less switches the alert
                        // to a health percentage. For example, health 300 of max 1200 gives 25%.
                        timeLeft = fg.UnitData.Immutable.InvisibilityCloakTimer - fg.InvisibilityCloakFailCount;
                        if (timeLeft > 0)
                            Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_RebelColony1 + planet.Name + Language.Warn_RebelColony2 + timeLeft.ToMinutesString(),
                                useImage, useBorderImage, planet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[planet.ControllingPlayer].Color, null, null, ColorMath.White, planet, ALLIED_ENEMY_SHIPS_GLOBAL));
                        else
                            Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_RebelColony1 + planet.Name + Language.Warn_RebelColonyHealth2 + (((FInt)fg.Health / fg.UnitData.MaxHealth) * 100).IntValue + "%",
                                useImage, useBorderImage, planet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[planet.ControllingPlayer].Color, null, null, ColorMath.White, planet, ALLIED_ENEMY_SHIPS_GLOBAL));

                    }
                }

                // Trader alerts need a command station on the planet owned by a non-AI player.
                if (planet.FgTraders.Count > 0 && planet.OrbitalCommandStation != null && planet.OrbitalCommandStation.UnitData.Player.Type != PlayerType.AI)
                {
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_Traders + planet.Name,
                                useImage, useBorderImage, planet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[planet.ControllingPlayer].Color, null, null, ColorMath.White, planet, ALLIED_ENEMY_SHIPS_GLOBAL));
                }

                if (planet.FgDevourers.Count > 0)
                {
                    //hide when not playing along with this mod
                    bool stationOnPlanet = planet.OrbitalCommandStation != null && !(planet.OrbitalCommandStation.UnitData.Player.Type == PlayerType.AI);
                    // If this planet has no non-AI command station, the linked planets are
                    // checked, and the first non-AI station found is enough.
                    if (!stationOnPlanet)
                    {
                        foreach (Planet linkedPlanet in planet.LinkedPlanets)
                        {
                            if (linkedPlanet.OrbitalCommandStation != null && linkedPlanet.OrbitalCommandStation.UnitData.Player.Type != PlayerType.AI)
                            {
                                stationOnPlanet = true;
                                break;
                            }
                        }
                    }

                    if (stationOnPlanet)
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_Devourer + planet.Name,
                                    useImage, useBorderImage, planet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[planet.ControllingPlayer].Color, null, null, ColorMath.White, planet, THREATENING_ENEMY_SHIPS_GLOBAL));
                }

                // Clickable presence texts are prefixed to the planet name and linked to the
                // planet. The non-clickable ones below stand alone, with a white tint and no
                // planet.
                for (int j = 0; j < planet.ClickablePresenceAlertLocaValues.Count; j++)
                {
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(planet.ClickablePresenceAlertLocaValues[j] + planet.Name, useImage, useBorderImage, planet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[planet.ControllingPlayer].Color, null, null, ColorMath.White, planet, PRESENCE_ALERTS));
                }
                for (int j = 0; j < planet.NonClickablePresenceAlertLocaValues.Count; j++)
                {
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(planet.NonClickablePresenceAlertLocaValues[j], useImage, useBorderImage, ColorMath.White, null, null, ColorMath.White, null, PRESENCE_ALERTS));
                }

                PerPlanetSetting setting;
                // Only planets with a non-null entry in the local player's PerPlanetSettings get
                // one; that setting adds its own entries.
                if (localPlayer.PerPlanetSettings.ContainsKey(planet.PlanetNumber) && localPlayer.PerPlanetSettings[planet.PlanetNumber] != null)
                {
                    setting = localPlayer.PerPlanetSettings[planet.PlanetNumber];
                    setting.RenderToAlertsWindowList(Game.Instance.incomingWaveInfo, planet);
                }


            }
            // After the planet pass, every player adds its own alerts.
            foreach (Player player in Game.Instance.players)
            {
                player.CheckForAlertsToAdd(Game.Instance.incomingWaveInfo);
            }

            // The inbound-wave listing is skipped entirely when the SmugglerFleet AI mod is on.
            if (!Game.Instance.Options.AIMods[(int)AIModType.SmugglerFleet])
            {
                // The sorted list is reused and refilled by copying, so InboundWaves keeps its own
                // order.
                if (Game.Instance.InboundWavesSorted == null)
                    Game.Instance.InboundWavesSorted = new List<InboundWave>();

                Game.Instance.InboundWavesSorted.Clear();

                foreach (InboundWave wave in Game.Instance.InboundWaves)
                    Game.Instance.InboundWavesSorted.Add(wave);

                // Sorts by emerge second, then by destination name. For example, two waves at
                // second 300 heading for Beta and Alpha list Alpha first.
                Game.Instance.InboundWavesSorted.Sort(delegate(InboundWave s1, InboundWave s2)
                {
                    int ret = s1.GameSecondToEmerge.CompareTo(s2.GameSecondToEmerge);
                    if (ret == 0)
                        ret = s1.ToPlanet.Name.CompareTo(s2.ToPlanet.Name);
                    return ret;
                });

                foreach (InboundWave wave in Game.Instance.InboundWavesSorted)
                {
                    // Waves flagged IsFinalCPA get no alert entry.
                    if (wave.IsFinalCPA)
                        continue;

                    GameImage useImage;
                    GameImage useBorderImage;
                    if (wave.ToPlanet.ControllingPlayer == Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor))
                    {
                        useImage = ScoreDisplay.playerMeImage;
                        useBorderImage = ScoreDisplay.playerMeBorderImage;
                    }
                    else if (Player.AreSameTeam(wave.ToPlanet.ControllingPlayer, Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor)))
                    {
                        useImage = ScoreDisplay.playerAllyImage;
                        useBorderImage = ScoreDisplay.playerAllyBorderImage;
                    }
                    else
                    {
                        useImage = ScoreDisplay.playerEnemyImage;
                        useBorderImage = ScoreDisplay.playerEnemyBorderImage;
                    }

                    // Sets the active state of the first wormhole on the destination whose
                    // endpoint is the wave's source, based on the advanced warp detector there.
                    // This changes game objects, and it happens only on rebuild seconds.
                    foreach (OtherObject fgWormhole in wave.ToPlanet.FgWormholes)
                    {
                        if (fgWormhole.MobileData.WormholeData.WormholeEndpoint == wave.FromPlanet)
                        {
                            fgWormhole.MobileData.WormholeData.SetIsWormholeActive(fgWormhole, wave.ToPlanet.DoesHumanTeamHaveAdvancedWarpDetectorHere());
                            break;
                        }
                    }

                    string alertText = wave.GetWaveAlertString();

                    IncomingWaveInfo info;
                    // With a warp detector at the destination, test mode, or a cross-planet
                    // attack, the alert shows destination colours and carries the ship type for
                    // mouseover. It links to the planet unless it is a cross-planet attack.
                    // Otherwise generic enemy icons, a white tint and no planet hide the
                    // destination.
                    if (wave.ToPlanet.DoesHumanTeamHaveWarpDetectorHere() || Game.Instance.TestMode || wave.IsCrossPlanetAttack)
                        info = new IncomingWaveInfo(alertText, useImage, useBorderImage, wave.ToPlanet.ControllingPlayer < 0 ? ColorMath.White : Game.Instance.players[wave.ToPlanet.ControllingPlayer].Color,
                        ScoreDisplay.playerEnemyImage, ScoreDisplay.playerEnemyBorderImage, Game.Instance.players[wave.PlayerNumber].Color,
                        wave.IsCrossPlanetAttack ? null : wave.ToPlanet, wave.ToPlanet.ControllingPlayer == Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor) ? WARP_ME : WARP_ALLY_OR_NEUTRAL, wave.WaveSingleFleetShipType);
                    else
                        info = new IncomingWaveInfo(alertText, ScoreDisplay.playerEnemyImage, ScoreDisplay.playerEnemyBorderImage, ColorMath.White,
                        ScoreDisplay.playerEnemyImage, ScoreDisplay.playerEnemyBorderImage, Game.Instance.players[wave.PlayerNumber].Color,
                        null, WARP_ALLY_OR_NEUTRAL);


                    Game.Instance.incomingWaveInfo.Add(info);
                }
            }
            // Insta-kills stay listed for 4 seconds and auto-spawns for 2. Both windows are
            // clamped at 0; for example, at GameSecond 3 the insta-kill window starts at 0.
            int instaKillAlertsSince = Game.Instance.GameSecond - 4;
            if (instaKillAlertsSince < 0) instaKillAlertsSince = 0;
            int autoSpawnAlertsSince = Game.Instance.GameSecond - 2;
            if (autoSpawnAlertsSince < 0) autoSpawnAlertsSince = 0;
            // Second pass over planets: deep strikes, hacking, insta-kills, superterminal
            // responses and auto-spawns.
            for (int i = 0; i < Game.Instance.planets.Count; i++)
            {
                Planet planet = Game.Instance.planets[i];
                if (planet.IsAIAwareOfPlayerDeepStrike)
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_Deepstrike + " " + planet.Name, THREATENING_ENEMY_SHIPS_GLOBAL, planet));

                if (planet.ActivePlayerHackingTypes.Count > 0)
                {
                    // Each active hacking type adds one alert, with a localisation key built from
                    // the enum name.
                    for (int j = 0; j < planet.ActivePlayerHackingTypes.Count; j++)
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Current.GetValue("HackingType_" + planet.ActivePlayerHackingTypes[j] + "_AlertText") + " " + planet.Name, THREATENING_ENEMY_SHIPS_GLOBAL, planet));
                }

                // Residual responses of one second or more are shown. With an active hack and a
                // command station, an expected strength is added and a tooltip explains it;
                // otherwise only the duration is shown.
                if (planet.HackingResponseSecondsToDoAfterProvocationEnds >= 1)
                {
                    if (planet.ActivePlayerHackingTypes.Count > 0 && planet.OrbitalCommandStation != null)
                    {
                        // Strength is the base pulse times the residual seconds. For example, 500
                        // × 6 gives 3000, shown as 3,000.
                        FInt postResponseStrength = planet.OrbitalCommandStation.UnitData.Player.GetHackingResponsePulseBaseStrength_NonSuperterminal(false, true);
                        postResponseStrength *= planet.HackingResponseSecondsToDoAfterProvocationEnds;
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(Language.Current.GetValue("ExpectResidualHackingResponse"),
                            planet.Name, planet.HackingResponseSecondsToDoAfterProvocationEnds.IntValue.ToMinutesString(), postResponseStrength.IntValue.ToString("#,##0")), THREATENING_ENEMY_SHIPS_GLOBAL, planet,
                            delegate {
                                // The tooltip converts the strength into a count of EnemyAttacker1
                                // units with integer division. For example, 3000 / 100 gives 30.
                                // Since postResponseStrength is declared per iteration, each
                                // tooltip captures its own value.
                                FInt oneEnemy = DatabaseContent.UnitTypes[(int)ForegroundObjectType.EnemyAttacker1].Strength;
                                ZenmevelGUIManager.Instance.AddLineToNextTooltip(
                                string.Format(Language.Current.GetValue("StrengthExplanationTooltip"),
                                oneEnemy.IntValue, postResponseStrength.IntValue.ToString("#,##0"), 
                                (postResponseStrength.IntValue / oneEnemy.IntValue).ToString("#,##0")), TooltipLinePriorityType.Normal);
                            }));
                    }
                    else
                    {
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(Language.Current.GetValue("ResidualHackingResponse"),
                            planet.Name, planet.HackingResponseSecondsToDoAfterProvocationEnds.IntValue.ToMinutesString()), THREATENING_ENEMY_SHIPS_GLOBAL, planet));
                    }
                }

                if (planet.LocalPlayerLastInstaKilledNonSim >= instaKillAlertsSince)
                {
                    // The enum is cast to int to index UnitTypes. A null entry adds no alert, and
                    // mines get their own wording.
                    ForegroundUnitType type = DatabaseContent.UnitTypes[(int)planet.LocalPlayerLastInstaKilledByTypeNonSim];
                    if (type != null)
                    {
                        if (type.Immutable.ShipType == ShipType.Mine)
                            Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_Mines + " " + planet.Name, INSTA_KILLS, planet));
                        else
                            Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_Insta + " " + type.Immutable.WaveName + " " + Language.son + " " + planet.Name, INSTA_KILLS, planet));
                    }
                }

                if (planet.SuperterminalTicksToDoAfterSuperterminalDies > 0)
                {
                    // Strength is the spawn strength times the remaining ticks divided by 12. For
                    // example, 2400 × 6 / 12 gives 1200.
                    FInt superterminalPostResponseStrength = HackingLogic.Instance.GetSuperterminalHackSpawnStrength(false, true);
                    superterminalPostResponseStrength *= planet.SuperterminalTicksToDoAfterSuperterminalDies;
                    superterminalPostResponseStrength /= 12;
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(string.Format(Language.Current.GetValue("SuperterminalTicksToDoAfterSuperterminalDies"), superterminalPostResponseStrength.IntValue.ToString("#,##0"), planet.Name),
                            INSTA_KILLS, planet, delegate
                            {
                                // Same per-unit conversion as the hacking tooltip, using this
                                // closure's own superterminal strength.
                                FInt oneEnemy = DatabaseContent.UnitTypes[(int)ForegroundObjectType.EnemyAttacker1].Strength;
                                ZenmevelGUIManager.Instance.AddLineToNextTooltip(
                                string.Format(Language.Current.GetValue("StrengthExplanationTooltip"),
                                oneEnemy.IntValue, superterminalPostResponseStrength.IntValue.ToString("#,##0"),
                                (superterminalPostResponseStrength.IntValue / oneEnemy.IntValue).ToString("#,##0")), TooltipLinePriorityType.Normal);
                            }));
                    
                }

                if (planet.LocalPlayerLastAutoSpawnedNonSim >= autoSpawnAlertsSince)
                {
                    ForegroundUnitType type = DatabaseContent.UnitTypes[(int)planet.LocalPlayerLastAutoSpawnTypeNonSim];
                    if (type != null)
                    {
                        string message;
                        // Eyes that stand down when not triggered get the grid-powered message;
                        // other types get the generic auto-spawn text. Both append how far over
                        // the threshold when that is 1 or more.
                        if (type.Immutable.AIEyeBehaviorType.Contains(AIEyeBehaviorType.StandsDownWhenNotTriggered))
                        {
                            message = string.Format(Language.Current.GetValue("GridPoweredEyeOnPlanetIsBeingTriggered"), type.Immutable.TypeName, planet.Name);
                            if (planet.LocalPlayerLastAutoSpawnHowFarOverThreshold >= 1)
                                message = message + " (" + planet.LocalPlayerLastAutoSpawnHowFarOverThreshold + " " + Language.Current.GetValue("OverThreshold") + ")";
                            Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(message, THREATENING_ENEMY_SHIPS_GLOBAL, planet));
                        }
                        else
                        {
                            message = Language.Warn_AutospawnAlert + " " + type.Immutable.TypeName + " " + Language.son + " " +
                                planet.Name;
                            if (planet.LocalPlayerLastAutoSpawnHowFarOverThreshold >= 1)
                                message = message + " (" + planet.LocalPlayerLastAutoSpawnHowFarOverThreshold + " " + Language.Current.GetValue("OverThreshold") + ")";
                            Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(message, THREATENING_ENEMY_SHIPS_GLOBAL, planet));
                        }
                    }
                }
            }

            // Summary for the planet currently shown: enemy count, reinforcement bonus, warp gates
            // and black holes.
            if (Game.Instance.LocalCurrentPlanetNonSim != null)
            {
                PlanetUnitRollup rollup = Game.Instance.LocalCurrentPlanetNonSim.TeamUnits[0];
                string alertString = "";

                // Dangerous ships are counted only when the planet is on the local team, or when
                // allied scouts are present there; both branches compute the same count.
                bool isLocalPlanet = Player.AreSameTeam(Game.Instance.LocalCurrentPlanetNonSim.ControllingPlayer, Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor));

                if (isLocalPlanet)
                {
                    long dangerButNotPureDanger = Game.Instance.LocalCurrentPlanetNonSim.GetDangerousAIShipCount(false) + Game.Instance.LocalCurrentPlanetNonSim.GetCountOfDangerousAIShipsInBarracksOrCarriers();
                    if (dangerButNotPureDanger > 0)
                        alertString = dangerButNotPureDanger.ToString("#,##0");
                } else if (rollup.HumanAlliedScouts.Count > 0) {
                    long dangerButNotPureDanger = Game.Instance.LocalCurrentPlanetNonSim.GetDangerousAIShipCount(false) + Game.Instance.LocalCurrentPlanetNonSim.GetCountOfDangerousAIShipsInBarracksOrCarriers();
                    if (dangerButNotPureDanger > 0)
                        alertString = dangerButNotPureDanger.ToString("#,##0");
                }

                // The enemy-ships suffix is added only when a count was found, so alertString
                // stays empty otherwise.
                if (alertString != "")
                    alertString = alertString + Language.Warn_EnemyShips;


                // Reinforcement multipliers come from TeamUnits[1]. Sources owned by AI players
                // are skipped, and the remaining bonuses are multiplied together starting from 1.
                rollup = Game.Instance.LocalCurrentPlanetNonSim.TeamUnits[1];
                int total = 1;
                bool didAlreadyGetIterativeReinforcementBonus = false;
                foreach (ForegroundObject fg in rollup.EnemyReinforcementMultipliers)
                {
                    if (fg.UnitData.Player.Type == PlayerType.AI)
                        continue;
                    // A single flag is shared by all once-only types, so only the first such
                    // source counts. For example, bonuses 2 and 3 plus two once-only 2s give 2 × 3
                    // × 2 = 12.
                    if (fg.UnitData.Immutable.OnlyAppliesAIReinforceBonusOnceForThisType)
                    {
                        if (didAlreadyGetIterativeReinforcementBonus)
                            continue;
                        didAlreadyGetIterativeReinforcementBonus = true;
                    }
                    total *= fg.UnitData.Immutable.AIReinforceBonus;
                }

                // A total of 1 means no bonus, so nothing is appended. Otherwise a comma separates
                // the bonus from any enemy count already in alertString.
                if (total > 1)
                {
                    if (alertString != "")
                        alertString = alertString + ", ";
                    alertString = alertString + total + Language.Warn_ReinforceBonus;
                }

                if (alertString != "")
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(alertString, HARMLESS_TEXT_MESSAGE, Game.Instance.LocalCurrentPlanetNonSim));

                // Warp gate counts are shown only after the planet has been scouted at least once,
                // that is, when LastScoutedGameSecond is above 0.
                if ((Game.Instance.LocalCurrentPlanetNonSim.FgWarpGatesWave.Count > 0 || Game.Instance.LocalCurrentPlanetNonSim.FgWarpGatesReinforce.Count > 0) &&
                    Game.Instance.LocalCurrentPlanetNonSim.LastScoutedGameSecond > 0)
                {
                    alertString = "";
                    // Wave and reinforcement gate counts are joined by a space, and a closing
                    // phrase is appended when either count is present.
                    if (Game.Instance.LocalCurrentPlanetNonSim.FgWarpGatesWave.Count > 0)
                        alertString = alertString + Game.Instance.LocalCurrentPlanetNonSim.FgWarpGatesWave.Count + Language.Warn_EnemyWarpGatesWave;
                    if (Game.Instance.LocalCurrentPlanetNonSim.FgWarpGatesReinforce.Count > 0)
                    {
                        if (alertString != "")
                            alertString = alertString + " ";
                        alertString = alertString + Game.Instance.LocalCurrentPlanetNonSim.FgWarpGatesReinforce.Count + Language.Warn_EnemyWarpGatesReinforcement;
                    }
                    if (alertString != "")
                        alertString = alertString + Language.Warn_EnemyWarpGatesEnd;

                    if (alertString != "")
                        Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(alertString, HARMLESS_TEXT_MESSAGE, Game.Instance.LocalCurrentPlanetNonSim));
                }

                // Black hole machines are read from the TeamUnits[0] rollup.
                if (Game.Instance.LocalCurrentPlanetNonSim.TeamUnits[0].EnemyBlackHoleMachines.Count > 0)
                    Game.Instance.incomingWaveInfo.Add(new IncomingWaveInfo(Language.Warn_Blackhole, INSTA_KILLS, Game.Instance.LocalCurrentPlanetNonSim));
            }
        }

        // Runs on every frame that got this far, not only on rebuild seconds, so visibility
        // follows the list's current count.
        if (Game.Instance.incomingWaveInfo.Count == 0)
        {
            this.ShouldBeDrawnNextGUIFrame = false;
            return;
        }

        this.ShouldBeDrawnNextGUIFrame = true;
    }
    /// <summary>
    /// Width is at least 100, or the widest message if wider, plus 20 padding. The window then
    /// takes the largest width in a 12-slot history, so it shrinks only after a wide message has
    /// been gone for twelve recorded seconds.
    /// </summary>
    protected override bool SubclassPreRender()
    {
        int longestMessage = 100;
        foreach (IncomingWaveInfo info in Game.Instance.incomingWaveInfo)
        {
            if (info.MessageWidth > longestMessage)
                longestMessage = info.MessageWidth;
        }
        longestMessage = longestMessage +20;
        // The history moves only once per game second, however many frames render in that second.
        if(this.lastMaxWidthGameSecond < Game.Instance.GameSecond) {
            this.lastMaxWidthGameSecond = Game.Instance.GameSecond;
            int length = this.lastMaxWidths.Length;
            // Shifts the widths from the end backwards, so slot i+1 takes slot i without
            // overwriting it first. The oldest width drops off and slot 0 gets the newest.
            for (int i = length - 2; i >= 0; i--)
                this.lastMaxWidths[i + 1] = this.lastMaxWidths[i];
            this.lastMaxWidths[0] = longestMessage;
        }
        for (int i = 0; i < this.lastMaxWidths.Length; i++)
        {
            if (this.lastMaxWidths[i] > longestMessage)
                longestMessage = this.lastMaxWidths[i];
        }
        // The width set is the largest value over the current width and all stored widths.
        this.buttonSet.SetWidth(longestMessage);

        //this is only as tall as needed for the current list of items
        int items = Game.Instance.incomingWaveInfo.Count;
        // Height covers at most 16 rows, but all items are still passed to SetItems.
        if (items > 16)
            items = 16;
        this.buttonSet.SetHeight(this.buttonSet.GetHeightPerItem() * items);

        this.buttonSet.SetItems(Game.Instance.incomingWaveInfo);

        // The window is placed 15 units below the resource window, aligned with its left edge, on
        // every render so it follows that window.
        this.SetPosition(ResourceWindow.Instance.Bounds.x, ResourceWindow.Instance.Bounds.yMax + 15);

        this.SetFromControls();
        return true;
    }
    /// <summary>
    /// The game second of the last history update; this keeps the shift in SubclassPreRender to
    /// once per second.
    /// </summary>
    int lastMaxWidthGameSecond = 0;
    /// <summary>
    /// Twelve recent padded widths, newest at index 0. They start at zero, which never beats the
    /// padded minimum of 120.
    /// </summary>
    int[] lastMaxWidths = new int[12];
}
