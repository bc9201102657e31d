/*
 * Runs a round: it counts down timeLeft, draws the timer, parking status, pause button and end
 * screens, and decides when the round ends. Collision scripts call Crashed and CargoLost, the
 * countdown calls OutOfTime, and the parking flags written by the parking scripts lead to
 * NextLevel. Each end path stops the countdown and sets setTimer together with restartLevel or
 * nextLevel, and after timerDelay seconds Update calls RestartLevel or LoadNewLevel. The failure
 * paths also set gameover on itself, the car and the camera script, which hides the driving
 * controls and the running HUD.
 */
using System;
using UnityEngine;

[Serializable]
public class game : MonoBehaviour
{
	private bool restartLevel;
	private bool nextLevel;
	private bool setTimer;
	private float timer;
	/// <summary>
	/// Seconds to wait after the round ends before the restart or next-level action runs.
	/// </summary>
	public float timerDelay;
	private bool runTimer;
	/// <summary>
	/// Remaining round time in seconds; min and sec are derived from it each unpaused frame.
	/// </summary>
	public float timeLeft;
	private int min;
	private int sec;
	public GUISkin skin;
	private bool outOfTime;
	private bool crashed;
	private bool cargoLost;
	private GameObject trailerObject;
	private GameObject carObject;
	/// <summary>
	/// Written every frame by the parking spot scripts; when several spots run, the last one to run
	/// in a frame decides the value.
	/// </summary>
	[HideInInspector]
	public bool carParked;
	[HideInInspector]
	public bool trailerParked;
	private Car jeep;
	private bool isTrailer;
	/// <summary>
	/// Written every frame by Guide.Update from the trailer's isKinematic state.
	/// </summary>
	[HideInInspector]
	public bool connected;
	private bool help;
	public bool gameover;
	public MouseOrbit camscript;
	public AudioSource buttonclicksound;
	public bool showads;
	public float originalWidth;
	public float originalHeight;
	public GUIStyle pausebutton;
	public GUIStyle playagainbutton;
	public GUIStyle homebutton;
	public GUIStyle moregamesbutton;
	public bool ispaused;
	public int x1;
	public int y1;
	public int x2;
	public int y2;
	public int x3;
	public int y3;
	public int x4;
	public int y4;

	private Vector3 scale;

	public game()
	{
		this.runTimer = true;
		this.originalWidth = 320f;
		this.originalHeight = 480f;
	}

	public virtual void Awake()
	{
		// An object tagged "car" with a Car component must exist, or Awake throws.
		this.jeep = GameObject.FindGameObjectWithTag("car").GetComponent<Car>();
	}

	public virtual void Start()
	{
		// Trailer levels are only detected outside scene 0, so scene 0 always uses the car-only
		// win condition.
		if (Application.loadedLevel != 0)
		{
			GameObject trailerObj = GameObject.FindGameObjectWithTag("trailer");
			if (trailerObj)
			{
				this.isTrailer = true;
			}
		}
		this.ispaused = false;
		this.gameover = false;
		// showads limits the HZInterstitialAd.show call from the end paths to once per scene load.
		this.showads = false;
	}

	public virtual void Update()
	{
		if (!this.ispaused)
		{
			// For example timeLeft 125.7 gives min 2 and sec 5, shown as "02:05".
			this.min = (int)(this.timeLeft / 60);
			this.sec = (int)(this.timeLeft % 60);
			if (this.runTimer)
			{
				// OutOfTime sets runTimer false, so it runs only once after time reaches zero.
				if (this.timeLeft > 0)
				{
					this.timeLeft -= Time.deltaTime;
				}
				else
				{
					this.timeLeft = 0;
					this.OutOfTime();
				}
			}
			if (this.setTimer)
			{
				if (this.timer < this.timerDelay)
				{
					this.timer += Time.deltaTime;
				}
				else
				{
					this.timer = 0;
					if (this.restartLevel)
					{
						this.RestartLevel();
					}
					else
					{
						if (this.nextLevel)
						{
							this.LoadNewLevel();
						}
					}
				}
			}
			// Trailer levels need both car and trailer parked; NextLevel is called again on every
			// frame the flags stay true, which only repeats the same assignments.
			if (this.isTrailer)
			{
				if (this.carParked && this.trailerParked)
				{
					this.NextLevel();
				}
			}
			else
			{
				if (this.carParked)
				{
					this.NextLevel();
				}
			}
		}
	}

	public virtual void OutOfTime()
	{
		if (!this.showads)
		{
			HZInterstitialAd.show(null);
			this.showads = true;
		}
		this.outOfTime = true;
		this.setTimer = true;
		this.restartLevel = true;
		this.runTimer = false;
		// Setting gameover on the car and the camera script disables the driving buttons and the
		// hook button.
		this.jeep.gameover = true;
		this.camscript.gameover = true;
		this.gameover = true;
		this.jeep.OutOfTime();
	}

	public virtual void CargoLost()
	{
		if (!this.showads)
		{
			HZInterstitialAd.show(null);
			this.showads = true;
		}
		this.jeep.gameover = true;
		this.camscript.gameover = true;
		this.gameover = true;
		this.cargoLost = true;
		this.setTimer = true;
		this.restartLevel = true;
		this.runTimer = false;
	}

	public virtual void Crashed()
	{
		if (PlayerPrefs.GetInt("sound") == 1)
		{
			this.audio.Play();
		}
		if (!this.showads)
		{
			HZInterstitialAd.show(null);
			this.showads = true;
		}
		this.crashed = true;
		this.setTimer = true;
		this.restartLevel = true;
		this.runTimer = false;
		this.jeep.gameover = true;
		this.camscript.gameover = true;
		this.gameover = true;
	}

	public virtual void NextLevel()
	{
		this.nextLevel = true;
		this.setTimer = true;
		this.runTimer = false;
		if (!this.showads)
		{
			HZInterstitialAd.show(null);
			this.showads = true;
		}
		// NextLevel does not set gameover, so the HUD stays up while Car.Clear brakes the car.
		this.jeep.Clear();
	}

	public virtual void RestartLevel()
	{
	}

	public virtual void LoadNewLevel()
	{
		// Wraps to scene 0 after the last scene; with 5 scenes, scene 4 loads 0 and scene 2 loads
		// 3.
		int levels = Application.levelCount;
		int current = Application.loadedLevel;
		levels--;
		if (current < levels)
		{
			Application.LoadLevel(current + 1);
		}
		else
		{
			Application.LoadLevel(0);
		}
	}

	public virtual void OnGUI()
	{
		// Uses the same 320x480 design scaling as the car's hook button, and restores the previous
		// matrix at the end.
		this.scale.x = Screen.width / this.originalWidth;
		this.scale.y = Screen.height / this.originalHeight;
		this.scale.z = 1;
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, this.scale);
		GUI.skin = this.skin;
		string currenttime = this.FormatTime();
		if (!this.gameover)
		{
			GUI.Label(new Rect(this.originalWidth - 829, this.originalHeight - 565, 0, 178), currenttime, "time");
			if (!this.carParked)
			{
				GUI.Label(new Rect(this.originalWidth - 45, this.originalHeight - 368, 43, 39), string.Empty, "cnpark");
			}
			else
			{
				GUI.Label(new Rect(this.originalWidth - 45, this.originalHeight - 368, 43, 39), string.Empty, "cpark");
			}
			if (this.isTrailer)
			{

				if (this.connected)
				{
					if (!this.trailerParked)
					{
						GUI.Label(new Rect(this.originalWidth - 63, this.originalHeight - 309, 62, 57), string.Empty, "tnpark");
					}
					else
					{
						GUI.Label(new Rect(this.originalWidth - 63, this.originalHeight - 309, 62, 57), string.Empty, "tpark");
					}
				}
				else
				{
					if (!this.trailerParked)
					{
						GUI.Label(new Rect(this.originalWidth - 63, this.originalHeight - 309, 62, 57), string.Empty, "tnpark");
					}
					else
					{
						GUI.Label(new Rect(this.originalWidth - 63, this.originalHeight - 309, 62, 57), string.Empty, "tpark");
					}
				}
			}
			// Pausing sets Time.timeScale to 0, which also makes Time.deltaTime 0 and stops
			// physics, and tells the camera script; pressing again resumes.
			if (GUI.Button(new Rect(this.originalWidth - 318, this.originalHeight - 476, 30, 64), string.Empty, this.pausebutton))
			{
				if (this.ispaused)
				{
					this.ispaused = false;
					this.camscript.ispaused = false;
					Time.timeScale = 1;//turn on timemoving
				}
				else
				{
					this.ispaused = true;
					this.camscript.ispaused = true;
					Time.timeScale = 0;//turns off time
				}
			}
			if (this.ispaused)
			{
				GUI.Label(new Rect(this.originalWidth - 274, this.originalHeight - 409, 228, 283), string.Empty, "help");
			}
		}
		// Only one failure banner is drawn, with crashed before outOfTime before cargoLost.
		if (this.crashed)
		{
			GUI.Label(new Rect(this.originalWidth - 225, this.originalHeight - 441, 125, 92), string.Empty, "crashed");
		}
		else
		{
			if (this.outOfTime)
			{
				GUI.Label(new Rect(this.originalWidth - 248, this.originalHeight - 432, 175, 84), string.Empty, "outoftime");
			}
			else
			{
				if (this.cargoLost)
				{
					GUI.Label(new Rect(this.originalWidth - 243, this.originalHeight - 427, 159, 86), string.Empty, "cargolost");
				}
			}
		}
		if (this.nextLevel)
		{
			GUI.Label(new Rect(this.originalWidth - 210, this.originalHeight - 280, 116, 58), string.Empty, "clear");
		}
		// The end-screen buttons appear only after a failure, not after a clear; each plays the
		// click sound only when the "sound" preference is 1.
		if (this.crashed || this.cargoLost || this.outOfTime)
		{
			if (GUI.Button(new Rect(this.originalWidth - 230, this.originalHeight - 210, 135, 100), string.Empty, this.moregamesbutton))
			{
				if (PlayerPrefs.GetInt("sound") == 1)
				{
					this.buttonclicksound.Play();
				}
				HZInterstitialAd.show(null);
			}
			if (GUI.Button(new Rect(this.originalWidth - 231, this.originalHeight - 311, 135, 100), string.Empty, this.playagainbutton))
			{
				if (PlayerPrefs.GetInt("sound") == 1)
				{
					this.buttonclicksound.Play();
				}
				// The "Restart" preference is set to 1 only when replaying scene 0, and reset to 0
				// only when going home from another scene.
				if (Application.loadedLevel == 0)
				{
					PlayerPrefs.SetInt("Restart", 1);
				}
				Application.LoadLevel(Application.loadedLevel);
			}
			if (GUI.Button(new Rect(this.originalWidth - 190, this.originalHeight - 100, 52, 90), string.Empty, this.homebutton))
			{
				if (PlayerPrefs.GetInt("sound") == 1)
				{
					this.buttonclicksound.Play();
				}
				if (Application.loadedLevel != 0)
				{
					PlayerPrefs.SetInt("Restart", 0);
				}
				Application.LoadLevel(0);
			}
		}
		GUI.matrix = matrix;
	}

	/// <summary>
	/// Pads minutes and seconds to two digits; min 3 and sec 7 give "03:07", min 12 and sec 45 give
	/// "12:45".
	/// </summary>
	public virtual string FormatTime()
	{
		string timeStr;
		if (this.min < 10)
		{
			timeStr = "0" + this.min + ":";
		}
		else
		{
			timeStr = this.min + ":";
		}
		if (this.sec < 10)
		{
			timeStr = timeStr + "0" + this.sec;
		}
		else
		{
			timeStr = timeStr + this.sec;
		}
		return timeStr;
	}
}
