/*
 * Trailer collisions with the listed obstacle tags call Car.Crashed, so hitting an obstacle with
 * the trailer ends the round the same way as hitting one with the car.
 */
using System;
using UnityEngine;

[Serializable]
public class Trailer : MonoBehaviour
{
	private Car carScript;

	public virtual void Awake()
	{
		this.carScript = GameObject.FindGameObjectWithTag("car").GetComponent<Car>();
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		var str = col.gameObject.tag;
		if (str == "cone" || str == "baricade" || str == "fence" || str == "pole" || str == "garadge" || str == "block" || str == "pipe")
		{
			this.carScript.Crashed();
		}
	}
}
