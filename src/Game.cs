/*
 * Part of the Game class that chooses materials for drawing images, issues host-side object
 * numbers, folds values into a wrapping ship hash, and moves the game through run-status and
 * game-over changes. RunNextCycle drives each frame: it runs one simulation cycle while running or
 * paused with planets present, then stops the turn stopwatches and may switch to Paused once
 * processing has reached the current turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using UnityEngine;

public partial class Game
{
	/// <summary>
	/// Returns null when the image has no texture; otherwise each shader type maps to a
	/// DelayedRenderer getter keyed by the image id, and DontDrawAtAll shares the Normal path.
	/// </summary>
	public Material GetMaterial(GameImage Img, FinalShaderType ShaderType, bool IsForImmediateDraw)
	{
		Texture2D tex = Img.Texture;
		if (tex == null)
			return null;
		int id = Img.id;
		switch (ShaderType)
		{
			case FinalShaderType.Additive:
				return DelayedRenderer.GetNextMatAdditive(id, tex);
			case FinalShaderType.AdditiveDouble:
				return DelayedRenderer.GetNextMatAdditiveDouble(id, tex);
			case FinalShaderType.Experimental:
				return DelayedRenderer.GetNextMatExperimental(id, tex);
			case FinalShaderType.InverseAdditive:
				return DelayedRenderer.GetNextMatInverseAdditive(id, tex);
			case FinalShaderType.HSV:
				return DelayedRenderer.GetNextMatHSV(id, tex);
			case FinalShaderType.HSVAdditive:
				return DelayedRenderer.GetNextMatHSVAdditive(id, tex);
			case FinalShaderType.DontDrawAtAll:
			case FinalShaderType.Normal:
				bool onlyDoDirectDraws = false;
				if (Game.Instance.GameSettings != null)
					onlyDoDirectDraws = Game.Instance.GameSettings.OnlyDoDirectDraws;
				// The immediate material is used when the caller asks for it or settings force
				// direct draws; with no settings loaded, only the caller's flag decides.
				if (IsForImmediateDraw || onlyDoDirectDraws)
				{
					return DelayedRenderer.GetNextMatNormalImmediate(id, tex);
				}
				else
				{
					return DelayedRenderer.GetNextMatNormalDelayed(id, tex);
				}
			default:
				throw new Exception("ShaderType " + ShaderType + " not defined for GetMaterial!");
		}
	}


	public void PingHandling()
	{ }

	public int GetNextFGObjectNumber()
	{
		// Only the non-simulated host may advance the counter; after a value of 0 the first call
		// returns 1.
		if (!this.IsGameHostNonSim)
			throw new Exception("Desync will be caused -- GetNextFGObjectNumber called on client!");
		this.GlobalLastFGObjectNumber++;
		return this.GlobalLastFGObjectNumber;
	}

	public void AddToAggregateShipHash(int Value)
	{
		this.AggregateShipHash += Value;
		// Wraps into negatives: 199,999,990 plus 30 gives 200,000,020, which becomes
		// -2,000,000,000 + 20 = -1,999,999,980.
		if (this.AggregateShipHash >= 200000000)
			this.AggregateShipHash = -2000000000 + (this.AggregateShipHash - 200000000);
	}

	public int GameSecondDisplay
	{
		get
		{
			// Once a game-over second is recorded (0 or more), the displayed second stays frozen
			// there.
			if (this.Options.GameOverSecond >= 0)
				return Options.GameOverSecond;
			return GameSecond;
		}
	}
	public void SetIsGameOver(bool value)
	{
		// Setting the same value again does nothing, so the game-over work below runs once per
		// transition.
		if (value == this.IsGameOver)
			return;
		this.IsGameOver = value;
		this.HasGameOverMusicFinished = false;
		if (this.IsGameOver)
		{
			this.Options.FowType = FogOfWarType.None;

			foreach (Player p in Game.Instance.players)
			{
				if (p.Type == PlayerType.AI)
					p.InitializeAIType(false);
			}
			// Keeps the first recorded game-over second rather than overwriting it.
			if (this.Options.GameOverSecond < 0)
				this.Options.GameOverSecond = GameSecond;

			Achievement.CheckAllEndGameCompletion();
			LogGameResult();
		}
	}

	public void HideAllWindows()
	{ }



	/// <summary>
	/// Primary function for setting runstatus around the game.
	/// This is where the primary GameStart-related settings should be put
	/// </summary>
	/// <param name="Status"></param>
	/// <param name="ShowWindows"></param>
	public void SetRunStatus(RunStatus Status, bool ShowWindows)
	{
		RunStatus OldStatus = this.RunStatus;
		this.RunStatus = Status;

		// Leaving Simulation or entering GameStart resets input mode and clears the selection to
		// an all -1 rectangle.
		if (OldStatus == RunStatus.Simulation ||
			Status == RunStatus.GameStart)
		{
			this.InputMode = InputMode.Normal;
			this.SelectionRectangle = ZenmevelRectangle.Create(-1, -1, -1, -1);
		}

		switch (this.RunStatus)
		{
			case RunStatus.GameStart:
				if (ShowWindows)
				{
					// Next's upper bound is exclusive, so the style falls in 1 to 14,000,000.
					Game.Instance.BaseStarfieldStyle = Configuration.NonSimRandom.Next(1, 14000001);
					SetViewportCenter(0, 0);
					SetZoomWithSpeed(Mat.One, true, true, Mat.Zero);

				}
				break;
		}
	}



	/// <summary>
	/// Called by various parts of the network stack when things tell us we may have a problem with turn processing speed / latency
	/// </summary>
	public void ResetLatency()
	{
		this.ConsecutiveTurnCount = 0;
	}

	private string LastProcessingTimesByPlanetSortedDescending
	{
		get
		{
			List<RefPair<int, long>> pairs = new List<RefPair<int, long>>();
			for (int i = 0; i < this.lastProcessingTimeByPlanet.Length; i++)
			{
				long timeSpent = this.lastProcessingTimeByPlanet[i];
				pairs.Add(new RefPair<int, long>(i, timeSpent));
			}
			// Sorts by time descending, then planet index ascending; for (3,50), (1,50), (0,90)
			// the order is 0, 1, 3.
			pairs.Sort(delegate (RefPair<int, long> Left, RefPair<int, long> Right)
			{
				if (Left.RightItem > Right.RightItem)
					return -1;
				else if (Right.RightItem > Left.RightItem)
					return 1;
				else if (Left.LeftItem > Right.LeftItem)
					return 1;
				else if (Right.LeftItem > Left.LeftItem)
					return -1;
				return 0;
			});
			StringBuilder builder = new StringBuilder();
			foreach (RefPair<int, long> pair in pairs)
			{
				builder.Append(pair.LeftItem).Append("\t");
				// The name is added only when the index is in range and the planet is non-null, so
				// a line has either two or three tab-separated fields.
				if (Game.Instance.planets.Count > pair.LeftItem)
				{
					if (Game.Instance.planets[pair.LeftItem] != null)
						builder.Append(Game.Instance.planets[pair.LeftItem].Name).Append("\t");
				}
				builder.Append(pair.RightItem).Append("\n");
			}
			return builder.ToString();
		}
	}

	/// <summary>
	/// Main func that runs gameplay, FF, and sim pings
	/// </summary>
	/// <param name="DoRendering"></param>
	private void RunNextCycle(bool DoRendering)
	{
		if (this.FreezeGameLoop)
			return;//for when connection times out, do not simulate and don't rendering fancy effects

		bool isProfiling = false;
		if (DoProfilingLevel >= ProfilingLevel.Full)
		{
			ProfilingStopwatchSet.StartRecordingAgainstSample("Simulation");
			isProfiling = true;
		}
		if ((this.RunStatus == RunStatus.Running || this.RunStatus == RunStatus.Paused) && this.planets.Count > 0)
		{
			// A true result ends the cycle early, after closing the profiling sample so start and
			// stop stay paired.
			if (this.RunOneCycleOfSimulation() == true)
			{
				if (isProfiling)
					ProfilingStopwatchSet.StopRecordingAgainstCurrentSample("Simulation");
				return;
			}
		}
		if (isProfiling)
			ProfilingStopwatchSet.StopRecordingAgainstCurrentSample("Simulation");
		if (this.ProcessingTurn >= this.Turn)
		{
			if (this.turnSWPart.IsRunning)
				this.turnSWPart.Stop();

			// Pausing takes effect only after processing has caught up, and when no turns are
			// queued or no full run is wanted on this turn.
			if (this.IsPausing && (this.NextTurns.Count == 0 || !this.DoFullRunOnCurrentTurn))
			{
				this.IsPausing = false;
				SetRunStatus(RunStatus.Paused, false);
			}
		}
		// Stopwatches stop when not running (unless paused with a full run), when waiting on a
		// turn or disconnected, but never while exporting the unit chart.
		if (((this.RunStatus != RunStatus.Running && (this.RunStatus != RunStatus.Paused || !this.DoFullRunOnCurrentTurn)) || (this.WaitingOnNextTurn || DisconnectedFromServer))
			&& !this.IsExportingUnitRelativeChart)
		{
			this.turnSWPart.Stop();
			this.turnSWFull.Stop();
		}
	}
}
