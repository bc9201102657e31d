/*
 * Each frame counts objects tagged "carsensor" whose positions lie inside this collider's bounds
 * and sets game.carParked true only when at least four are inside and the car is nearly still;
 * otherwise it sets it false.
 */
using System;
using UnityEngine;

[Serializable]
public class CarParkingSpot : MonoBehaviour
{
	private bool parked;
	public game gameScript;

	public virtual void Start()
	{
		this.gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
	}

	public virtual void Update()
	{
		var count1 = 0;
		var car = GameObject.FindGameObjectWithTag("car");
		// With no car-tagged object, carParked is left as it was.
		if (car)
		{
			Bounds bounds = this.gameObject.collider.bounds;
			GameObject[] sensors = GameObject.FindGameObjectsWithTag("carsensor");
			foreach (GameObject sensor in sensors)
			{
				if (bounds.Contains(sensor.transform.position))
				{
					count1++;
				}
			}
			if (count1 >= 4)
			{
				// The speed value is velocity magnitude times 3.6; for example 0.1 gives 0.36,
				// under 0.5, so the car counts as parked.
				var speed = car.rigidbody.velocity.magnitude * 3.6f;
				if (speed < 0.5f)
				{
					this.gameScript.carParked = true;
				}
				else
				{
					this.gameScript.carParked = false;
				}
			}
			else
			{
				this.gameScript.carParked = false;
			}
		}
	}
}
