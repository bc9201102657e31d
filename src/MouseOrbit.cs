using System;
using UnityEngine;

/// <summary>
/// The camera script. game sets its gameover and ispaused flags together with its own.
/// </summary>
[Serializable]
public class MouseOrbit : MonoBehaviour
{
	public bool gameover;
	public bool ispaused;
}
