using UnityEngine;
//Kinda pointless but it made it easier to make the cutscene's animation without parameters
public class CutsceneDemonHelper : MonoBehaviour {

	public GameObject[] Demons;
	private int offset;

	public void SpawnDemon()
	{
		Debug.Log("Prepping to spawn demon!");
		if (offset < Demons.Length)
		{
			Debug.Log("Spawning Demon!");
			Instantiate(Demons[offset++]);
		}
	}
}
