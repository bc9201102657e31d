/*
 * Each frame counts objects tagged "sensor" inside this collider's bounds and sets
 * game.trailerParked true only when at least five are inside and the trailer's speed value,
 * velocity magnitude times 3.6, is under 0.5.
 */
using System;
using UnityEngine;

[Serializable]
public class parkingspot : MonoBehaviour
{
	private bool parked;
	private game gameScript;

	public virtual void Start()
	{
		this.gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
	}

	public virtual void Update()
	{
		var count1 = 0;
		var trailer = GameObject.FindGameObjectWithTag("trailer");
		// With no trailer-tagged object the flag keeps its previous value; otherwise it is
		// rewritten every frame.
		if (trailer)
		{
			Bounds bounds = this.gameObject.collider.bounds;
			GameObject[] sensors = GameObject.FindGameObjectsWithTag("sensor");
			foreach (GameObject sensor in sensors)
			{
				if (bounds.Contains(sensor.transform.position))
				{
					count1++;
				}
			}
			if (count1 >= 5)
			{
				// For example a velocity magnitude of 0.1 gives 0.36, which counts as stopped.
				var speed = trailer.rigidbody.velocity.magnitude * 3.6f;
				if (speed < 0.5f)
				{
					this.gameScript.trailerParked = true;
				}
				else
				{
					this.gameScript.trailerParked = false;
				}
			}
			else
			{
				this.gameScript.trailerParked = false;
			}
		}
	}
}
