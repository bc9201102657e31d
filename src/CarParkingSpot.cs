using System;
using UnityEngine;

/// <summary>
/// Marks the car as parked when at least four car sensors lie inside this collider's bounds and the
/// car is nearly stopped.
/// </summary>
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
		Bounds bounds = default(Bounds);
		var speed = 0f;
		var car = GameObject.FindGameObjectWithTag("car");
		if (car)
		{
			bounds = this.gameObject.collider.bounds;
			GameObject[] sensors = GameObject.FindGameObjectsWithTag("carsensor");
			var i = 0;
			GameObject[] sensorList = sensors;
			var length = sensorList.Length;
			while (i < length)
			{
				if (bounds.Contains(sensorList[i].transform.position))
				{
					count1++;
				}
				i++;
			}
			// Four sensors are required, so the whole body must be inside the zone and not just
			// part of it.
			if (count1 >= 4)
			{
				// Converts metres per second to km/h. Below 0.5 km/h counts as at rest.
				speed = car.rigidbody.velocity.magnitude * 3.6f;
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
