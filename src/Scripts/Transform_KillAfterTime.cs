using UnityEngine;

//No paramaters, waits our time in seconds and then deletes itself
public class Transform_KillAfterTime : MonoBehaviour
{
	public float seconds;
	// Use this for initialization
	void Start ()
	{
		Invoke("DestroyMe", seconds);
	}

	private void DestroyMe()
	{
		Destroy(gameObject);
	}
}
