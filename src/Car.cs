/*
 * Reads touch input against four on-screen button textures each physics step and turns it into
 * steering and driving for four wheel colliders. The flags crashed, lostObj, outOfTime and clear
 * are set through Crashed, LostObject, OutOfTime and Clear, which collision scripts and the game
 * script call; any of them cuts motor torque, and clear also brakes every wheel. The game script
 * sets gameover, which disables the buttons in FixedUpdate, stops Update from laying them out and
 * hides the hook button in OnGUI. The hook button connects or releases the trailer through its
 * Guide, depending on game.connected, which Guide rewrites every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Car : MonoBehaviour
{
	/// <summary>
	/// All four colliders receive motor and brake torque, but only the two front ones receive the
	/// steer angle.
	/// </summary>
	public WheelCollider frontRight;
	public WheelCollider frontLeft;
	public WheelCollider backRight;
	public WheelCollider backLeft;
	/// <summary>
	/// These textures are hit-tested against touch positions in FixedUpdate, resized in Update and
	/// enabled or disabled by gameover.
	/// </summary>
	public GUITexture leftbtnTexture;
	public GUITexture rightbtnTexture;
	public GUITexture forwardbtnTexture;
	public GUITexture backwardbtnTexture;
	/// <summary>
	/// Steering bound in degrees on both sides; wheelAngle is held within -maxAngle to maxAngle.
	/// </summary>
	public float maxAngle;
	public float maxTorque;
	public int brakeTorque;
	/// <summary>
	/// Current steer angle, kept between steps; it changes only while a steer button is held, so
	/// the front wheels keep their last angle when it is released.
	/// </summary>
	[HideInInspector]
	public float wheelAngle;
	/// <summary>
	/// Degrees per second that wheelAngle moves while a steer button is held.
	/// </summary>
	public float turnSpeed;
	[HideInInspector]
	public bool lostObj;
	[HideInInspector]
	public bool crashed;
	[HideInInspector]
	public bool outOfTime;
	[HideInInspector]
	public bool clear;
	[HideInInspector]
	public game gameScript;
	public bool showhookbutton;
	private bool leftpressed;
	private bool rightpressed;
	private bool forwardpressed;
	private bool backwardpressed;
	/// <summary>
	/// Both are -1, 0 or 1: steer -1 is left and 1 is right, drive -1 is backward and 1 is forward.
	/// </summary>
	private int steerDirection;
	private int driveDirection;
	/// <summary>
	/// Design resolution for OnGUI, which scales drawing by Screen size divided by these values.
	/// </summary>
	public float originalWidth;
	public float originalHeight;
	private Vector3 scale;
	public GUIStyle Hookbutton;
	public bool gameover;
	public int x1;
	public int y1;
	public int x2;
	public int y2;
	public int x3;
	public int y3;
	public int x4;
	public int y4;
	public int x5;
	public int y5;
	public int x6;
	public int y6;

	public Car()
	{
		this.originalWidth = 320f;
		this.originalHeight = 480f;
	}

	public virtual void Start()
	{
		// Places the center of mass 0.05 units below the body origin in local space, where the
		// physics engine applies the body's rotation about.
		this.rigidbody.centerOfMass = new Vector3(0, -0.05f, 0);
		// An object tagged "game" with a game component must exist, or GetComponent is called on
		// null and Start throws.
		this.gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
		if (Application.loadedLevel != 0)
		{
			this.showhookbutton = true;
		}
		else
		{
			this.showhookbutton = false;
		}
		this.gameover = false;
	}

	public virtual void FixedUpdate()
	{
		// With exactly one touch, buttons are tested in the order right, left, backward, forward,
		// and a hit clears every other pressed flag, so one finger either steers or drives.
		if (Input.touchCount > 0 && Input.touchCount < 2)
		{
			if (this.rightbtnTexture.HitTest(Input.GetTouch(0).position))
			{
				this.steerDirection = 1;
				this.rightpressed = true;
				this.backwardpressed = (this.forwardpressed = (this.leftpressed = false));
				this.driveDirection = 0;
			}
			else
			{
				if (this.leftbtnTexture.HitTest(Input.GetTouch(0).position))
				{
					this.steerDirection = -1;
					this.leftpressed = true;
					this.backwardpressed = (this.forwardpressed = (this.rightpressed = false));
					this.driveDirection = 0;
				}
				else
				{
					if (this.backwardbtnTexture.HitTest(Input.GetTouch(0).position))
					{
						this.driveDirection = -1;
						this.backwardpressed = true;
						this.rightpressed = (this.leftpressed = (this.forwardpressed = false));
						this.steerDirection = 0;
					}
					else
					{
						if (this.forwardbtnTexture.HitTest(Input.GetTouch(0).position))
						{
							this.driveDirection = 1;
							this.steerDirection = 0;
							this.forwardpressed = true;
							this.rightpressed = (this.leftpressed = (this.backwardpressed = false));
						}
						else
						{
							// A single touch outside every button releases everything.
							this.backwardpressed = (this.forwardpressed = false);
							this.rightpressed = (this.leftpressed = false);
							this.steerDirection = (this.driveDirection = 0);
						}
					}
				}
			}
		}
		else
		{
			// With two or more touches only the first two are tested, and steering and driving are
			// decided separately, so one finger can steer while another drives; right wins over
			// left and backward over forward.
			if (Input.touchCount > 1)
			{
				if (this.rightbtnTexture.HitTest(Input.GetTouch(0).position) || this.rightbtnTexture.HitTest(Input.GetTouch(1).position))
				{
					this.steerDirection = 1;
					this.rightpressed = true;
				}
				else
				{
					if (this.leftbtnTexture.HitTest(Input.GetTouch(0).position) || this.leftbtnTexture.HitTest(Input.GetTouch(1).position))
					{
						this.steerDirection = -1;
						this.leftpressed = true;
					}
					else
					{
						this.rightpressed = (this.leftpressed = false);
						this.steerDirection = 0;
					}
				}
				if (this.backwardbtnTexture.HitTest(Input.GetTouch(0).position) || this.backwardbtnTexture.HitTest(Input.GetTouch(1).position))
				{
					this.driveDirection = -1;
					this.backwardpressed = true;
				}
				else
				{
					if (this.forwardbtnTexture.HitTest(Input.GetTouch(0).position) || this.forwardbtnTexture.HitTest(Input.GetTouch(1).position))
					{
						this.driveDirection = 1;
						this.forwardpressed = true;
					}
					else
					{
						this.backwardpressed = (this.forwardpressed = false);
						this.driveDirection = 0;
					}
				}
			}
		}
		// Lifting all fingers clears every direction and pressed flag.
		if (Input.touchCount == 0)
		{
			this.steerDirection = (this.driveDirection = 0);
			this.backwardpressed = (this.forwardpressed = false);
			this.rightpressed = (this.leftpressed = false);
		}
		// The Space key or the clear state brakes all four wheels with brakeTorque and removes
		// motor torque, which is how the car stops once the level is cleared.
		if (Input.GetKey(KeyCode.Space) || this.clear)
		{
			this.backLeft.brakeTorque = this.brakeTorque;
			this.backRight.brakeTorque = this.brakeTorque;
			this.frontLeft.brakeTorque = this.brakeTorque;
			this.frontRight.brakeTorque = this.brakeTorque;
			this.backLeft.motorTorque = 0;
			this.backRight.motorTorque = 0;
			this.frontLeft.motorTorque = 0;
			this.frontRight.motorTorque = 0;
		}
		else
		{
			// Brakes are released on every step that is not braking.
			this.backRight.brakeTorque = (this.backLeft.brakeTorque = (this.frontRight.brakeTorque = (this.frontLeft.brakeTorque = 0)));
			// Torque is applied only while a drive button is held and no end state is set.
			// driveDirection is -1, 0 or 1, so it also sets the direction.
			if ((this.forwardpressed || this.backwardpressed) && !this.crashed && !this.lostObj && !this.outOfTime && !this.clear)
			{
				// Time.deltaTime inside FixedUpdate is the fixed physics step; for example
				// maxTorque 1000, driveDirection -1 and a 0.02 step give -20 motor torque per
				// wheel.
				this.backRight.motorTorque = this.maxTorque * this.driveDirection * Time.deltaTime;
				this.backLeft.motorTorque = this.maxTorque * this.driveDirection * Time.deltaTime;
				this.frontRight.motorTorque = this.maxTorque * this.driveDirection * Time.deltaTime;
				this.frontLeft.motorTorque = this.maxTorque * this.driveDirection * Time.deltaTime;
			}
			else
			{
				this.backRight.motorTorque = 0;
				this.backLeft.motorTorque = 0;
				this.frontLeft.motorTorque = 0;
				this.frontRight.motorTorque = 0;
			}
		}
		// Each step moves wheelAngle by turnSpeed times the step, and it can pass the bound by at
		// most one step before being clamped; with maxAngle 30, turnSpeed 50 and step 0.02, -29.5
		// becomes -30.5, then -30 on the next step.
		if (this.leftpressed || this.rightpressed)
		{
			if (this.steerDirection < 0)
			{
				if (this.wheelAngle > -this.maxAngle)
				{
					this.wheelAngle -= this.turnSpeed * Time.deltaTime;
				}
				else
				{
					this.wheelAngle = -this.maxAngle;
				}
			}
			if (this.steerDirection > 0)
			{
				if (this.wheelAngle < this.maxAngle)
				{
					this.wheelAngle += this.turnSpeed * Time.deltaTime;
				}
				else
				{
					this.wheelAngle = this.maxAngle;
				}
			}
			this.frontRight.steerAngle = this.wheelAngle;
			this.frontLeft.steerAngle = this.wheelAngle;
		}
		// Button visibility follows gameover on every physics step.
		if (!this.gameover)
		{
			this.leftbtnTexture.enabled = true;
			this.rightbtnTexture.enabled = true;
			this.forwardbtnTexture.enabled = true;
			this.backwardbtnTexture.enabled = true;
		}
		else
		{
			this.leftbtnTexture.enabled = false;
			this.rightbtnTexture.enabled = false;
			this.forwardbtnTexture.enabled = false;
			this.backwardbtnTexture.enabled = false;
		}
	}

	public virtual void Update()
	{
		if (!this.gameover)
		{
			// Insets are recomputed each frame from the current screen size, so the layout follows
			// resolution changes; all four buttons are 0.2 of the screen width wide, steer buttons
			// 0.2 and drive buttons 0.15 of the width high.
			this.leftbtnTexture.pixelInset = new Rect(Screen.width - 1499 * Screen.width / 1024f, Screen.height - Screen.height - 511 * Screen.height / 1024f, Screen.width * 0.2f, Screen.width * 0.2f);
			this.rightbtnTexture.pixelInset = new Rect(Screen.width - 1264 * Screen.width / 1024f, Screen.height - Screen.height - 519 * Screen.height / 1024f, Screen.width * 0.2f, Screen.width * 0.2f);
			this.backwardbtnTexture.pixelInset = new Rect(Screen.width - 940 * Screen.width / 1024f, Screen.height - Screen.height - 497 * Screen.height / 1024f, Screen.width * 0.2f, Screen.width * 0.15f);
			this.forwardbtnTexture.pixelInset = new Rect(Screen.width - 737 * Screen.width / 1024f, Screen.height - Screen.height - 495 * Screen.height / 1024f, Screen.width * 0.2f, Screen.width * 0.15f);
		}
	}

	/// <summary>
	/// Draws the hook button in the scaled 320x480 space while the game runs on a trailer scene. It
	/// hooks the trailer, or lets it go when it is connected.
	/// </summary>
	public virtual void OnGUI()
	{
		// Maps the 320x480 design space onto the screen; on a 640x960 screen the scale is 2 by 2,
		// so the hook button at design position 257, 240 is drawn at 514, 480 pixels.
		this.scale.x = Screen.width / this.originalWidth;
		this.scale.y = Screen.height / this.originalHeight;
		this.scale.z = 1;
		// The previous GUI.matrix is saved and restored at the end so the scaling does not leak
		// into other OnGUI code.
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, this.scale);
		if (this.showhookbutton && !this.gameover)
		{
			if (GUI.Button(new Rect(this.originalWidth - 63, this.originalHeight - 240, 62, 57), string.Empty, this.Hookbutton))
			{
				// An object tagged "trailer" with a Guide component must exist when the button is
				// pressed.
				Guide guide = GameObject.FindGameObjectWithTag("trailer").GetComponent<Guide>();
				if (this.gameScript.connected)
				{
					guide.DisconnectTrailer();
				}
				else
				{
					guide.MakeConnection();
				}
			}
		}
		GUI.matrix = matrix;
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		var str = col.gameObject.tag;
		// Only these collision tags count as a crash; any other collision is ignored here.
		if (str == "cone" || str == "baricade" || str == "fence" || str == "pole" || str == "wall" || str == "block" || str == "pipe")
		{
			this.Crashed();
		}
	}

	/// <summary>
	/// Sets the flag that cuts motor torque and tells the game script, which ends the round;
	/// Trailer also calls this when the trailer hits an obstacle.
	/// </summary>
	public virtual void Crashed()
	{
		this.crashed = true;
		this.gameScript.Crashed();
	}

	/// <summary>
	/// Called by Cargo when the load touches anything other than car, trailer or crate.
	/// </summary>
	public virtual void LostObject()
	{
		this.lostObj = true;
		this.gameScript.CargoLost();
	}

	/// <summary>
	/// Called by game.OutOfTime; the flag only cuts motor torque and does not report back to the
	/// game.
	/// </summary>
	public virtual void OutOfTime()
	{
		this.outOfTime = true;
	}

	/// <summary>
	/// Called by game.NextLevel; from then on FixedUpdate brakes every wheel.
	/// </summary>
	public virtual void Clear()
	{
		this.clear = true;
	}
}
