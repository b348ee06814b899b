/*
 * The race controller of a level scene. It spawns the chosen bike, painted and with the rider's
 * outfit, at the start point (or at the last checkpoint when the level is restarted from it), hands
 * the bike the rider's controls every physics step from there, times the run from the start gate
 * to the finish, counts stars and coins, records the ghost and replays the opponent's. At the finish it
 * scores the run, pays the coins and keeps the level's results in the profile.
 */
using UnityEngine;

public class GSRideController : MonoBehaviour
{
	public static GSRideController instance;
	/// <summary>
	/// The last checkpoint passed; a restart of the same level continues from it until a panel clears it.
	/// </summary>
	public static GSCheckpointData checkpointData;
	/// <summary>
	/// Set by UI.ReloadLevel: the next level load is a restart.
	/// </summary>
	public static bool restart;

	/// <summary>
	/// The time in seconds that a good run takes; finishing faster adds to the points.
	/// </summary>
	public float averageTime = 60f;
	public IGSInput input;

	public int Coins;
	public float distanceTime;
	public int distancePoints;
	public string distanceShadow;
	public GSBonusPositions distanceBonus;
	public bool distanceClear = true;
	public float distanceProgress;
	public float shadowProgress;

	private GSBike bike;
	private GSShadow shadow;
	private GSRecorder recorder;
	private GSStartPoint startPoint;
	private GSFinishPoint finishPoint;
	private bool started;
	private bool crashed;
	private float rideStart;

	public bool IsFinished { get; private set; }

	private float Distance
	{
		get { return this.finishPoint.transform.position.z - this.startPoint.transform.position.z; }
	}

	protected void Awake()
	{
		instance = this;
		this.useGUILayout = false;
		this.recorder = this.GetComponent<GSRecorder>();
	}

	protected void OnEnable()
	{
		Messenger<GSStartPoint>.AddListener("StartPoint", this.OnStartPoint);
		Messenger<GSCheckpoint>.AddListener("Checkpoint", this.OnCheckpoint);
		Messenger<GSBonus>.AddListener("OnBonus", this.OnBonus);
		Messenger<GSFinishPoint>.AddListener("FinishPoint", this.OnFinishPoint);
		Messenger<GSBike>.AddListener("BikeDied", this.OnBikeDied);
	}

	protected void OnDisable()
	{
		Messenger<GSStartPoint>.RemoveListener("StartPoint", this.OnStartPoint);
		Messenger<GSCheckpoint>.RemoveListener("Checkpoint", this.OnCheckpoint);
		Messenger<GSBonus>.RemoveListener("OnBonus", this.OnBonus);
		Messenger<GSFinishPoint>.RemoveListener("FinishPoint", this.OnFinishPoint);
		Messenger<GSBike>.RemoveListener("BikeDied", this.OnBikeDied);
	}

	protected void Start()
	{
		this.startPoint = (GSStartPoint)FindObjectOfType(typeof(GSStartPoint));
		this.finishPoint = (GSFinishPoint)FindObjectOfType(typeof(GSFinishPoint));
		GSCheckpointData data = checkpointData;
		if (!restart || data == null || data.level != Application.loadedLevelName)
		{
			data = null;
			checkpointData = null;
		}
		restart = false;

		Transform spawn = this.startPoint.startPosition;
		this.bike = (GSBike)Instantiate(GSApp.GetBikeSource(), spawn.position, spawn.rotation);
		this.bike.Painter.Paint(GSApp.GetPaintSource());
		this.recorder.bike = this.bike;

		LevelInfo level = UI.CurrentLevel;
		ScoreInfo opponent = level != null ? level.OpponentScore : null;
		if (opponent != null && !string.IsNullOrEmpty(opponent.shadow))
		{
			GSBike ghost = (GSBike)Instantiate(GSApp.GetBikeSource(opponent.bike), spawn.position, spawn.rotation);
			ghost.Painter.Paint(GSApp.GetPaintSource(opponent.bike));
			ghost.rider.gameObject.AddComponent<GSCharacter>().Config = opponent.character;
			this.shadow = ghost.gameObject.AddComponent<GSShadow>();
			this.shadow.MakeTransparent();
		}

		if (data != null)
		{
			// Continue from the checkpoint: the start gate lies behind.
			this.bike.transform.position = data.checkpointPosition;
			Camera.main.transform.position = data.cameraPosition;
			this.Coins = data.coins;
			this.distanceTime = data.distanceTime;
			this.distanceBonus = data.distanceBonus;
			this.distanceClear = false;
			this.recorder.frames.AddRange(data.record);
			this.Go();
		}
		Messenger<GSRideController>.Invoke("ControllerStarted", this);
	}

	protected void FixedUpdate()
	{
		if (!this.IsFinished && !this.crashed)
		{
			if (this.started)
			{
				this.distanceTime += Time.deltaTime;
			}
			if (this.input != null)
			{
				this.bike.Ride(this.input);
			}
		}
		if (this.bike)
		{
			this.distanceProgress = this.Progress(this.bike.transform.position.z);
		}
		this.shadowProgress = this.shadow ? this.Progress(this.shadow.transform.position.z) : 0f;
	}

	private float Progress(float z)
	{
		return Mathf.Clamp01((z - this.startPoint.transform.position.z) / this.Distance);
	}

	/// <summary>
	/// Where the checkpoints lie between the start (0) and the finish (1).
	/// </summary>
	public float[] GetCheckpointPositions()
	{
		GSCheckpoint[] checkpoints = FindObjectsOfType<GSCheckpoint>();
		float[] positions = new float[checkpoints.Length];
		for (int i = 0; i < checkpoints.Length; i++)
		{
			positions[i] = this.Progress(checkpoints[i].transform.position.z);
		}
		System.Array.Sort(positions);
		return positions;
	}

	/// <summary>
	/// Restarts the level from the last checkpoint, or from the start when none was passed.
	/// </summary>
	public void Restart()
	{
		Time.timeScale = 1;
		AudioListener.volume = 1;
		UI.instance.ReloadLevel();
	}

	private void Go()
	{
		this.started = true;
		this.rideStart = this.distanceTime;
		this.recorder.StartRecord();
		Messenger.Invoke("RemoveTutorial");
	}

	private void OnStartPoint(GSStartPoint point)
	{
		if (this.started)
		{
			return;
		}
		GSApp.TotalRaces++;
		if (GSApp.isPlayingAgainstShadow && UI.CurrentLevel.OpponentScore != null)
		{
			GSApp.Duels++;
		}
		GALocal.LevelStartInfoCommit(UI.CurrentLevel.Title);
		this.Go();
	}

	private void OnCheckpoint(GSCheckpoint checkpoint)
	{
		checkpointData = new GSCheckpointData();
		checkpointData.level = Application.loadedLevelName;
		checkpointData.checkpointPosition = checkpoint.transform.position;
		checkpointData.cameraPosition = Camera.main.transform.position;
		checkpointData.coins = this.Coins;
		checkpointData.distanceTime = this.distanceTime;
		checkpointData.distanceBonus = this.distanceBonus;
		checkpointData.record = this.recorder.frames.ToArray();
	}

	private void OnBonus(GSBonus bonus)
	{
		LevelInfo level = UI.CurrentLevel;
		int from = this.Coins;
		this.Coins += GSApp.GetStarPrize(level.Stars | this.distanceBonus, bonus, level.index);
		this.distanceBonus |= bonus.Position;
		UI.instance.game.ChangeCoinsLabel(from, this.Coins);
	}

	private void OnBikeDied(GSBike died)
	{
		if (died != this.bike || this.IsFinished)
		{
			return;
		}
		this.crashed = true;
		this.recorder.StopRecord();
		GSApp.PlayingTimeIncrease(Mathf.FloorToInt(this.distanceTime - this.rideStart));
	}

	private void OnFinishPoint(GSFinishPoint point)
	{
		if (!this.started || this.IsFinished || this.crashed)
		{
			return;
		}
		this.IsFinished = true;
		this.bike.throttle = 0f;
		this.recorder.StopRecord();
		this.distanceShadow = this.recorder.ConvertToString();

		LevelInfo level = UI.CurrentLevel;
		this.distancePoints = GSApp.CalculateScores(this.Distance, this.distanceTime, this.averageTime);
		this.Coins += GSApp.CalculateCoins(level.index, this.Distance, this.distanceTime, this.distanceClear);
		GSApp.Earn(this.Coins);
		GSApp.PlayingTimeIncrease(Mathf.FloorToInt(this.distanceTime - this.rideStart));

		level.IsPassed = true;
		if (level.BestTime <= 0f || this.distanceTime < level.BestTime)
		{
			level.BestTime = this.distanceTime;
			level.Shadow = this.distanceShadow;
			level.Bike = GSApp.Bike;
			level.Character = GSApp.Character;
		}
		level.BestPoints = Mathf.Max(level.BestPoints, this.distancePoints);
		level.Stars |= this.distanceBonus;
		level.IsClearVictory |= this.distanceClear;
		level.package.PassedLevel = Mathf.Max(level.package.PassedLevel, level.index + 1);

		Vellatix.Achievements.CheckAtLevelEnd();
		if (GSApp.isPlayingAgainstShadow && level.OpponentScore != null)
		{
			if (level.OpponentScore.time > this.distanceTime)
			{
				GSApp.DuelsWon++;
			}
			Vellatix.Achievements.CheckAtMultiplayerLevelEnd();
		}
		Messenger<GSRideController>.Invoke("ControllerFinished", this);
	}
}
