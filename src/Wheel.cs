/*
 * Places and turns a visible wheel to follow its WheelCollider each frame: a downward raycast
 * within radius plus suspension distance puts the wheel one radius above the hit point, and with
 * no hit it hangs at full suspension travel.
 */
using System;
using UnityEngine;

[Serializable]
public class Wheel : MonoBehaviour
{
	public WheelCollider wCollider;
	private float wheelRotation;

	public virtual void Awake()
	{
		this.wheelRotation = 0;
	}

	public virtual void Update()
	{
		RaycastHit hit;
		Vector3 pos;
		if (Physics.Raycast(this.wCollider.transform.position, -this.wCollider.transform.up, out hit, this.wCollider.radius + this.wCollider.suspensionDistance))
		{
			pos = hit.point + this.wCollider.transform.up * this.wCollider.radius;
		}
		else
		{
			pos = this.wCollider.transform.position - this.wCollider.transform.up * this.wCollider.suspensionDistance;
		}
		this.transform.position = pos;
		this.transform.rotation = this.wCollider.transform.rotation * Quaternion.Euler(this.wheelRotation, this.wCollider.steerAngle, 0);
		// WheelCollider.rpm is revolutions per minute, and times 6 (360 degrees over 60 seconds)
		// gives degrees per second for the spin angle.
		this.wheelRotation += this.wCollider.rpm * 6 * Time.deltaTime;
	}
}
