/*
 * A clickable bomb that spawns its energy effect as a child at its own center 0.75 s after Start.
 * Only after that does a click mark it pressed and ask the parent screen to use the bomb, so
 * SetParent must be called before any such click.
 */
using UnityEngine;

public class EnergyBomb : MonoBehaviour {

	public GameObject FreeEnergyBombBase;
	private Screen_Smashing parentScreen;

	private bool energyIsAround;
	private bool wasPressed;
	public bool WasPressed {get {return wasPressed;}}

	// Use this for initialization
	void Start () {
		Invoke("MakeFreeEnergy", 0.75f);
	}

	public void SetParent(Screen_Smashing ss)
	{
		parentScreen = ss;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void MakeFreeEnergy()
	{
		GameObject go = (GameObject)Instantiate(FreeEnergyBombBase);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		energyIsAround = true;
	}

	void OnMouseDown()
	{
		Debug.Log("Bomb Pressed");
		if (energyIsAround)
		{
			Debug.Log("Energy is there");
			wasPressed = true;
			parentScreen.UseEnergyBomb();
		}
	}

	public void DestroyThis()
	{
		Destroy(gameObject);
	}
}
