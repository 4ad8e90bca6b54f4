using UnityEngine;

/*
Whatever you are attached to will spawn objects within a circle
*/
public class Transform_SpawnInCircle : MonoBehaviour {

	public GameObject spawn;
	public float Radius;
	public float MinTime, MaxTime;
	private float timer;

	// Use this for initialization
	void Start () {
		SetTimer();
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;

		if (timer <= 0)
		{
			GameObject s = (GameObject)Instantiate(spawn);
			float rands = Random.Range(0, Radius);
			float randc = Random.Range(0f, Mathf.PI * 2f);

			s.transform.position = new Vector3(transform.position.x + rands * Mathf.Cos (randc), transform.position.y + rands * Mathf.Sin(randc), s.transform.position.z);

			SetTimer();
		}
	}

	void SetTimer()
	{
		timer = Random.Range(MinTime, MaxTime);
	}
}
