/*
 * Any collision of the load with an object not tagged car, trailer or crate calls Car.LostObject,
 * which ends the round as cargo lost; its center of mass sits 0.35 units below the origin.
 */
using System;
using UnityEngine;

[Serializable]
public class Cargo : MonoBehaviour
{
	private Car carScript;

	public virtual void Awake()
	{
		this.gameObject.rigidbody.centerOfMass = new Vector3(0, -0.35f, 0);
		this.carScript = GameObject.FindGameObjectWithTag("car").GetComponent<Car>();
	}

	public virtual void OnCollisionEnter(Collision col)
	{
		switch (col.gameObject.tag)
		{
			case "car":
			case "trailer":
			case "crate":
				break;
			default:
				this.carScript.LostObject();
				break;
		}
	}
}
