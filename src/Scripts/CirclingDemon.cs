/*
 * Orbits its parent around the Z axis at Speed degrees per second.
 */
using UnityEngine;

public class CirclingDemon : MonoBehaviour {

	public float Speed;

	void Update()
	{
		transform.RotateAround(transform.parent.transform.position, Vector3.forward, Speed * Time.deltaTime);
	}
}
