/*
 * Public setters that overwrite the world position, or just its x or y while keeping the other
 * axes; SetPos does nothing.
 */
using UnityEngine;

public class Transform_ExtraTools : MonoBehaviour {

	public void SetPosition(float x, float y, float z)
	{
		transform.position = new Vector3(x, y, z);
	}
	
	public void SetPos()
	{
	}

	public void SetPosX(float x)
	{
		Debug.Log("Setting Pos X");
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}

	public void SetPosY(float y)
	{
		Debug.Log("Setting Pos Y");
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}
}
