/*
 * Hooks the trailer onto the object tagged "hook" and releases it. MakeConnection makes the
 * rigidbody kinematic and records the start and hook positions; each FixedUpdate then moves the
 * trailer toward the hook and parents it to the hook once finished. DisconnectTrailer unparents it
 * and gives it back to physics. Update copies isKinematic into game.connected, which the car's
 * hook button reads.
 */
using System;
using UnityEngine;

[Serializable]
public class Guide : MonoBehaviour
{
	public float connectSpeed;
	private Vector3 cPos;
	private Vector3 hookPos;
	private float timer;
	private bool connect;
	private GameObject hookObj;
	private game gameScript;

	public virtual void Start()
	{
		this.gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
	}

	public virtual void Update()
	{
		if (this.gameObject.rigidbody.isKinematic)
		{
			this.gameScript.connected = true;
		}
		else
		{
			this.gameScript.connected = false;
		}
	}

	public virtual void FixedUpdate()
	{
		this.ConnectTrailer();
	}

	public virtual void MakeConnection()
	{
		// A kinematic body is moved only by the transform writes below, not by physics.
		this.rigidbody.isKinematic = true;
		this.cPos = this.transform.position;
		this.hookObj = GameObject.FindGameObjectWithTag("hook");
		this.hookPos = this.hookObj.transform.position;
		this.connect = true;
	}

	public virtual void DisconnectTrailer()
	{
		this.gameObject.transform.parent = null;
		this.rigidbody.isKinematic = false;
	}

	public virtual void ConnectTrailer()
	{
		if (this.connect)
		{
			// The hook position is re-read each step because the hook moves with the car; with
			// connectSpeed 2 and a 0.02 step, timer grows by 0.04 per step and reaches 1 after 25
			// steps.
			if (this.timer < 1)
			{
				this.timer += this.connectSpeed * Time.deltaTime;
				this.hookPos = this.hookObj.transform.position;
				this.transform.position = Vector3.Lerp(this.cPos, this.hookPos, this.timer);
			}
			else
			{
				// Snapping to the exact hook position and parenting keeps the trailer attached
				// after the lerp ends; timer is reset for the next connection.
				this.transform.position = this.hookPos;
				this.connect = false;
				this.timer = 0;
				this.gameObject.transform.parent = this.hookObj.transform;
			}
		}
	}
}
