/*
 * Holds one game's state and drives it frame by frame. RunFrame times the frame, samples every key
 * bind into ActiveKeyBinds and hands off to the cycle runner. RequestGameCommand queues commands
 * under a lock, and RunOneCycleOfSimulation drains that queue once per simulated second.
 * DoLoadGame clears the current game, rebuilds planets, players, waves, journal and scenario
 * results from a save, links planets only after all are read, then picks the view planet and
 * starts running. The ten players exist from construction, and save lines reach them by index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's state: players, planets, options, settings and clock, and the per-frame cycle. This
/// process is always the host; no other machine takes part.
/// </summary>
public partial class Game
{
    public static Game Instance;
    /// <summary>
    /// Exponential moving average of frame rate, updated by RunFrame: each frame keeps 90% of the
    /// old value and adds 10% of the new rate.
    /// </summary>
    public static float AverageFramesPerSecond;

    public GameSettings GameSettings;
    public GameOptions Options = new GameOptions();
    public bool IsGameHostNonSim = true;
    public bool DebugOutputOn;
    public bool TestMode;

    public RunStatus RunStatus = RunStatus.None;
    public InputMode InputMode = InputMode.Normal;
    public ZenmevelRectangle SelectionRectangle;
    public bool InLobby;
    public bool ShowGalaxyView;
    public bool IsHUDEnabled = true;
    public bool IsExportingUnitRelativeChart;
    public int ActualWidth = Screen.width;
    public int BaseStarfieldStyle;
    public int ViewportCenterX;
    public int ViewportCenterY;
    public FInt Zoom = Mat.One;

    public int GameSecond;
    public bool IsGameOver;
    public bool HasGameOverMusicFinished;
    public int GlobalLastFGObjectNumber;
    public int AggregateShipHash;
    /// <summary>
    /// Seeded with 1, so every new Game starts the simulation random sequence at the same point.
    /// </summary>
    public System.Random GameRandomSim = new System.Random(1);

    public List<Player> players = new List<Player>();
    public List<Planet> planets = new List<Planet>();
    public Planet LocalCurrentPlanetNonSim;
    private int userInterfaceLocalPlayerNumber = 0;

    public List<InboundWave> InboundWaves = new List<InboundWave>();
    public List<InboundWave> InboundWavesSorted;
    public List<IncomingWaveInfo> incomingWaveInfo;
    public int LastWaveInfoGameSecond = -1;
    public List<JournalEntry> JournalEntries = new List<JournalEntry>();
    public Tutorial CurrentTutorial;

    public int EnemyMassiveThreateningCountSim;
    public FInt EnemyMassiveThreateningStrengthSim;
    public int EnemySwallowedCountSim;
    public int EnemySwallowedMaxHealthSim;
    public int EnemySwallowedHealthSim;

    /// <summary>
    /// One flag per KeyBind, indexed by its number; RunFrame rewrites all of them each frame.
    /// </summary>
    public bool[] ActiveKeyBinds = new bool[(int)KeyBind.MAX];
    public UnityRenderer renderer = new UnityRenderer();
    public readonly ProducerConsumerQueue TaskQueue = new ProducerConsumerQueue();
    /// <summary>
    /// Guarded by locking on the list itself; RequestGameCommand fills it, the simulation cycle and
    /// DoLoadGame empty it.
    /// </summary>
    private readonly List<GameCommand> queuedCommands = new List<GameCommand>();

    // Turn bookkeeping of the network game; with one machine the turns are always caught up.
    public bool FreezeGameLoop;
    public ProfilingLevel DoProfilingLevel = ProfilingLevel.None;
    public int ProcessingTurn;
    public int Turn;
    public Stopwatch turnSWPart = new Stopwatch();
    public Stopwatch turnSWFull = new Stopwatch();
    public bool IsPausing;
    public List<object> NextTurns = new List<object>();
    public bool DoFullRunOnCurrentTurn;
    public bool WaitingOnNextTurn;
    public bool DisconnectedFromServer;
    public int ConsecutiveTurnCount;
    /// <summary>
    /// Resized by DoLoadGame to one entry per planet.
    /// </summary>
    public long[] lastProcessingTimeByPlanet = new long[0];

    /// <summary>
    /// Runs from construction, so the first RunFrame measures the time since the Game was made.
    /// </summary>
    private readonly Stopwatch frameClock = Stopwatch.StartNew();

    public Game()
    {
        GameSettings = GameSettings.Load(Configuration.DataDirectory + "Settings.txt");
        DebugOutputOn = GameSettings.DebugOutputOn;
        // Players 0 to 9 are made once here; DoLoadGame overwrites their fields by number instead
        // of creating new ones.
        for (int i = 0; i < 10; i++)
            players.Add(new Player(i));
    }

    /// <summary>
    /// The trial lasts while the platform reports the game as not bought.
    /// </summary>
    public bool IsTrialModeEffective
    {
        get { return !PlatformPurchases.GetIsFullGameOwned(); }
    }

    public Player GetLocalPlayer(GetLocalPlayerCallType CallType)
    {
        // players has ten entries, so only stored numbers 0 to 9 index it; any other number throws
        // here.
        return players[GetLocalPlayerNumber(CallType)];
    }

    public int GetLocalPlayerNumber(GetLocalPlayerCallType CallType)
    {
        return userInterfaceLocalPlayerNumber;
    }

    public void SetUserInterfaceLocalPlayerNumber(int PlayerNumber, bool IsFromNetwork)
    {
        userInterfaceLocalPlayerNumber = PlayerNumber;
    }

    /// <summary>
    /// Makes the planet the one the local view shows; CloseGalaxyView also leaves galaxy view.
    /// </summary>
    public void SetPlanet(Planet NewPlanet, bool IsSilent, bool CloseGalaxyView)
    {
        LocalCurrentPlanetNonSim = NewPlanet;
        if (CloseGalaxyView)
            ShowGalaxyView = false;
        if (!IsSilent)
            PlaySound("PlanetChange", SoundType.Interface);
    }

    public void SetViewportCenter(int X, int Y)
    {
        ViewportCenterX = X;
        ViewportCenterY = Y;
    }

    public void SetZoomWithSpeed(FInt NewZoom, bool IsInstant, bool IsFromCode, FInt Speed)
    {
        Zoom = NewZoom;
    }

    /// <summary>
    /// Queues the command; the next simulation cycle executes it.
    /// </summary>
    public void RequestGameCommand(GameCommand Command)
    {
        // The lock keeps this add from racing the simulation cycle, which copies and clears the
        // same list.
        lock (queuedCommands)
            queuedCommands.Add(Command);
    }

    /// <summary>
    /// Runs one frame of the game: reads the key binds from the input, then the game cycle.
    /// </summary>
    public void RunFrame()
    {
        // Restarting right after reading makes each sample the time of one frame.
        double seconds = frameClock.Elapsed.TotalSeconds;
        frameClock.Restart();
        // The seconds > 0 check keeps 1 / seconds finite. The first sample sets the average
        // outright; after that, an average of 60 and a 0.02 s frame (50 fps) give 60 * 0.9 + 5 =
        // 59.
        if (seconds > 0)
            AverageFramesPerSecond = AverageFramesPerSecond <= 0 ? (float)(1 / seconds) : AverageFramesPerSecond * 0.9f + (float)(0.1 / seconds);
        // A bind is active while its configured key is held down this frame.
        for (int i = 0; i < ActiveKeyBinds.Length; i++)
            ActiveKeyBinds[i] = Input.GetKey(KeyBindData.GetDataForBind((KeyBind)i).Key);
        RunNextCycle(true);
    }

    /// <summary>
    /// Stand-in for the simulation: while running, one cycle is one game second. It drains the
    /// task queue, then executes the commands queued so far. It never asks the caller to stop.
    /// </summary>
    private bool RunOneCycleOfSimulation()
    {
        // Nothing advances unless the game is running; the result is false on both paths.
        if (RunStatus != RunStatus.Running)
            return false;
        // GameSecond rises before anything else, so commands and the wave check see the new
        // second; a wave due at 100 is removed on the cycle that takes GameSecond from 99 to 100.
        GameSecond++;
        TaskQueue.DoGeneralTasks();
        TaskQueue.DoCommandTasks();
        List<GameCommand> commands;
        // Copy then clear under the lock so Execute runs outside it and a command that queues
        // another cannot change the list being looped over; such new commands wait for the next
        // cycle.
        lock (queuedCommands)
        {
            commands = new List<GameCommand>(queuedCommands);
            queuedCommands.Clear();
        }
        foreach (GameCommand command in commands)
            command.Execute();
        // Emerged waves leave the list; this stand-in adds no ships for them.
        InboundWaves.RemoveAll(wave => wave.GameSecondToEmerge <= GameSecond);
        return false;
    }

    public void LogGameResult()
    {
        // File.AppendAllText creates the file if it is missing; each call adds one line with the
        // local time and the game clock.
        Configuration.AppendTextToFile(Configuration.CurrentDirectory + "GameResults.txt",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " game over at " + GameSecondDisplay.ToMinutesString() + "\n", 0);
    }

    /// <summary>
    /// Stand-in for sound: nothing is played.
    /// </summary>
    public void PlaySound(string SoundName, SoundType Type)
    {
    }

    /// <summary>
    /// Stand-in for the network: this process is the only machine, so there is no one to send to.
    /// </summary>
    public void SendPlayerUpdate(int PlayerNumber, int TargetMachine, bool IsFullUpdate)
    {
    }

    public void ShowModelessPopup(string Title, string Text)
    {
        // Title and text share one label; with no actions, OK and Cancel both only close the
        // popup.
        ConfirmPopup.Instance.Show(Title + "\n" + Text, null, null);
    }

    /// <summary>
    /// Loads a save (see README): a header line starting with COMP, then one line of base64 gzip
    /// text holding "Kind|field|..." lines. The game then leaves the lobby and runs.
    /// </summary>
    public void DoLoadGame(string Path)
    {
        string[] fileLines = File.ReadAllLines(Path);
        // Without a second line or the COMP header, the popup reports the path and the current
        // game is left untouched.
        if (fileLines.Length < 2 || !fileLines[0].StartsWith("COMP"))
        {
            ShowModelessPopup("Could not load", Path);
            return;
        }
        // Only the second line holds data; any later lines are ignored.
        string body = Compressor.DecompressStringGZip(fileLines[1], false);

        // Everything a save restores is cleared first so nothing from the previous game survives
        // the load.
        planets.Clear();
        InboundWaves.Clear();
        JournalEntries.Clear();
        InGameStatsWindow.Instance.JournalEntriesNotViewedYet.Clear();
        OffroadScenarioLogic.Instance.ClearScenarioResults();
        lock (queuedCommands)
            queuedCommands.Clear();
        Options.GameOverSecond = -1;
        IsGameOver = false;
        GameSecond = 0;
        LastWaveInfoGameSecond = -1;
        incomingWaveInfo = null;

        List<string[]> links = new List<string[]>();
        List<string[]> waves = new List<string[]>();
        // Lines whose first field matches no case, including empty lines, are skipped.
        foreach (string rawLine in body.Split('\n'))
        {
            string[] f = rawLine.TrimEnd('\r').Split('|');
            switch (f[0])
            {
                case "GameSecond":
                    GameSecond = Convert.ToInt32(f[1]);
                    break;
                case "Planet":
                    // Fields are number, name, controlling player, optional comma list of links,
                    // optional warp detector level; "Planet|0|A|1|2,3|4" gives a planet controlled
                    // by player 1, linked to list entries 2 and 3, detector level 4.
                    Planet planet = new Planet(Convert.ToInt32(f[1]), f[2]);
                    planet.ControllingPlayer = Convert.ToInt32(f[3]);
                    if (f.Length > 5)
                        planet.HumanTeamWarpDetectorLevel = Convert.ToInt32(f[5]);
                    planets.Add(planet);
                    // An entry is added for every planet, even with no links, so links[i] always
                    // matches planets[i].
                    links.Add(f.Length > 4 ? f[4].Split(',', StringSplitOptions.RemoveEmptyEntries) : new string[0]);
                    break;
                case "Player":
                    Player player = players[Convert.ToInt32(f[1])];
                    player.Type = (PlayerType)Enum.Parse(typeof(PlayerType), f[2]);
                    player.Name = f[3];
                    if (f.Length > 4)
                        player.Metal = Convert.ToInt32(f[4]);
                    break;
                case "Wave":
                    waves.Add(f);
                    break;
                case "Journal":
                    // The entry gets everything after "Journal|", so its own separators reach the
                    // deserializer intact; a null result drops the line, and a fifth field of "1"
                    // marks it unread.
                    JournalEntry entry = JournalEntry.DeserializeFromString(rawLine.TrimEnd('\r').Substring(f[0].Length + 1));
                    if (entry == null)
                        break;
                    JournalEntries.Add(entry);
                    if (f.Length > 4 && f[4] == "1")
                        InGameStatsWindow.Instance.JournalEntriesNotViewedYet.Add(entry);
                    break;
                case "Scenario":
                    // Fields are scenario type, two integers and a flag where "1" means true.
                    OffroadScenarioLogic.Instance.AddScenarioResult((OffroadScenarioType)Enum.Parse(typeof(OffroadScenarioType), f[1]),
                        Convert.ToInt32(f[2]), Convert.ToInt32(f[3]), f[4] == "1");
                    break;
            }
        }
        // Links are resolved only after every planet exists, since a link may name a planet read
        // later; link values are positions in the planets list, that is the order of Planet lines,
        // not the number field.
        for (int i = 0; i < planets.Count; i++)
            foreach (string link in links[i])
                planets[i].LinkedPlanets.Add(planets[Convert.ToInt32(link)]);
        // Waves are built after all planets for the same reason, and their planet fields are list
        // positions too.
        foreach (string[] f in waves)
        {
            InboundWave wave = new InboundWave();
            wave.ToPlanet = planets[Convert.ToInt32(f[1])];
            wave.FromPlanet = planets[Convert.ToInt32(f[2])];
            wave.PlayerNumber = Convert.ToInt32(f[3]);
            wave.GameSecondToEmerge = Convert.ToInt32(f[4]);
            wave.TotalShipsInWave = Convert.ToInt32(f[5]);
            if (f.Length > 6)
                wave.WaveSingleFleetShipType = (ForegroundObjectType)Enum.Parse(typeof(ForegroundObjectType), f[6]);
            InboundWaves.Add(wave);
        }
        lastProcessingTimeByPlanet = new long[planets.Count];

        // The view opens on the first planet the local player controls, else the first planet;
        // with no planets it stays null.
        LocalCurrentPlanetNonSim = null;
        foreach (Planet planet in planets)
            if (planet.ControllingPlayer == GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor))
            {
                LocalCurrentPlanetNonSim = planet;
                break;
            }
        if (LocalCurrentPlanetNonSim == null && planets.Count > 0)
            LocalCurrentPlanetNonSim = planets[0];

        // Leaving the lobby and resetting the windows come before the status switch, so the game
        // starts running with fresh windows.
        InLobby = false;
        ZenmevelGUIManager.Instance.ReinitializeWindowsForNewGame();
        SetRunStatus(RunStatus.Running, true);
    }
}
