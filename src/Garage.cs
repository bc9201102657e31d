/*
 * Runs both parking checks from one collider: with parkCar set it needs at least four "carsensor"
 * objects inside its bounds, and with parkTrailer set it needs at least five "sensor" objects.
 * When the count is met and the matching body's speed value is under 0.5, the matching game flag
 * is set true; otherwise it is set false every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Garage : MonoBehaviour
{
	public bool parkCar;
	public bool parkTrailer;
	private game gameScript;

	public virtual void Start()
	{
		this.gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
	}

	public virtual void Update()
	{
		if (this.parkCar)
		{
			var counter = 0;
			var carBase = GameObject.FindGameObjectWithTag("car");
			// When no car-tagged object exists, carParked keeps its previous value.
			if (carBase)
			{
				Bounds carbounds = this.gameObject.collider.bounds;
				GameObject[] carSensors = GameObject.FindGameObjectsWithTag("carsensor");
				foreach (GameObject sensor in carSensors)
				{
					if (carbounds.Contains(sensor.transform.position))
					{
						counter++;
						Debug.Log(counter);
					}
				}
				if (counter >= 4)
				{
					var speed = carBase.rigidbody.velocity.magnitude * 3.6f;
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
		if (this.parkTrailer)
		{
			var count1 = 0;
			var trailer = GameObject.FindGameObjectWithTag("trailer");
			// When no trailer-tagged object exists, trailerParked keeps its previous value.
			if (trailer)
			{
				Bounds trailerbounds = this.gameObject.collider.bounds;
				GameObject[] sensors = GameObject.FindGameObjectsWithTag("sensor");
				foreach (GameObject sensor in sensors)
				{
					if (trailerbounds.Contains(sensor.transform.position))
					{
						count1++;
					}
				}
				if (count1 >= 5)
				{
					// Speed value is velocity magnitude times 3.6, so 0.2 units per second gives
					// 0.72, which is not parked.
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
}
