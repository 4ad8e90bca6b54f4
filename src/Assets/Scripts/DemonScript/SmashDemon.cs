/*
 * Controls a single demon that travels through Transform_MoveFromPointToPoint, carries 0, 2 or 4
 * orbiting orbs, and reports to its Screen_Smashing. Start chooses the orb count from SpawnID
 * using the SD_Power ranges. Each hit, from a touch within range or a DemonHit call, strips two
 * orbs; with none left, the next hit starts the dying animation and adds score. A demon whose
 * movement ends while it is not dying counts as a miss and removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SD_Power {
	public float min4Odds;
	public float max4Odds;
	public float min4Spawn;
	public float max4Spawn;
	
	public float min2Odds;
	public float max2Odds;
	public float min2Spawn;
	public float max2Spawn;
}

public class SmashDemon : MonoBehaviour {
	private const float scoreBase = 50.0f;
	
	public GameObject DemonOrb;
	public GameObject SceneCode;
	
	public SD_Power Power;
	
	public int SpawnID { get; set; }
	
	/// <summary>
	/// Shared by all demons; it gives each demon a distinct myID for the log messages.
	/// </summary>
	private static int TotalID;
	
	public int myID;
	
	List<GameObject> myOrbs = new List<GameObject>();
	List<OrbitOrb> myOrbOrbits = new List<OrbitOrb>();
	Animator anim;
	Transform_MoveFromPointToPoint movement;
	
	Screen_Smashing parentScreen;
	
	bool dying = false;
	int hitsTaken = 0;
	int power = 0;
	
	// Use this for initialization
	void Start () {
		movement = GetComponent<Transform_MoveFromPointToPoint>();
		movement.SpawnID = SpawnID;
		anim = GetComponent<Animator>();
		myID = TotalID++;
		BuildDemon();
	}
	
	public void SetParent(Screen_Smashing ss) {
		parentScreen = ss;
	}
	
	private void BuildDemon() {
		
		float offset = Random.Range(0, Mathf.PI * 2);
		// How far SpawnID has gone from min4Spawn to max4Spawn, clamped to the odds range.
		// Example: spawns 20..120 and odds 0..0.5 with SpawnID 45 give 0.25, a 25% chance of four
		// orbs. If four is not rolled, the 2-orb values are tried; otherwise power stays 0.
		float powerMod = Mathf.Clamp( ( SpawnID - Power.min4Spawn) / (Power.max4Spawn - Power.min4Spawn), Power.min4Odds, Power.max4Odds);
		if (Random.Range(0f, 1f) <= powerMod) {
			power = 4;
		} else {
			powerMod = Mathf.Clamp( ( SpawnID - Power.min2Spawn) / (Power.max2Spawn - Power.min2Spawn), Power.min2Odds, Power.max2Odds);
			if (Random.Range(0f, 1f) <= powerMod) {
				power = 2;
			}
		}
		
		
		for (int i = 0; i < power; i++) {
			GameObject tempObj = (GameObject)Instantiate(DemonOrb);
			OrbitOrb tempOrbit = tempObj.GetComponent<OrbitOrb>();
			tempOrbit.Init(i, power);
			// Every orb gets the same random offset, so the whole set starts at a random point of
			// its orbit.
			tempOrbit.T = offset;
			tempOrbit.SetOrbitCenter(transform.position.x, transform.position.y);
			tempOrbit.SetScale(transform.localScale.x);
			myOrbs.Add(tempObj);
			myOrbOrbits.Add(tempOrbit);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Only a live demon reaching the end of its path costs a life; a dying one is left to its
		// animation.
		if (!dying && movement.Done) {
			parentScreen.Missed();
			RemoveDemon();
		}
		
		for (int i = 0; i < myOrbs.Count; i++) {
			myOrbOrbits[i].SetOrbitCenter(transform.position.x, transform.position.y);
		}
		
		//check to see if we've been touched
		if (!dying) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
					pos.z = transform.position.z;
					// The hit radius scales with the demon: 0.6 world units at scale 1.
					if (Vector3.Distance(pos, transform.position) <= 0.6f*transform.localScale.x) {
						DemonHit();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Power goes 4 to 2 to 0, two orbs per hit, and the next hit kills. Score is scoreBase * speed
	/// / scale, so faster and smaller demons pay more: 50*4/0.5 = 400.
	/// </summary>
	public void DemonHit() {
		
		if (power == 4) {
			power -= 2;
			hitsTaken++;
			TakeHitAt4Orbs();
		} else if (power == 2) {
			power -= 2;
			hitsTaken++;
			DestroyOrbs();
		}
		else if (!dying) {
			dying = true;
			anim.SetBool("Dying", true);
			parentScreen.AddToScore((int)(scoreBase * movement.UnitsPerSecond * (1.0f/transform.localScale.x)));
			parentScreen.DemonDiedSound();
			movement.Stop();
			GetComponent<CircleCollider2D>().enabled = false;
		}
	}
	
	public void RemoveDemon() {
		Destroy(this.gameObject);
		DestroyOrbs();
	}
	
	/// <summary>
	/// A bomb kill strips any orbs and kills at once, scoring with base 5 instead of 50.
	/// </summary>
	public void LightBombDemon() {
		Debug.Log("Demon "+myID+" was told to die because of a bomb!");
		if (!dying) {
			dying = true;
			anim.SetBool("Dying", true);
			parentScreen.AddToScore((int)(5 * movement.UnitsPerSecond * (1.0f/transform.localScale.x)));
			movement.Stop();
			GetComponent<CircleCollider2D>().enabled = false;
			DestroyOrbs();
		} else {
			Debug.Log("Demon "+myID+" was told to be bombed, but I'm already dying!");
		}
	}
	
	public void DestroyOrbs() {
		for (int i = 0; i < myOrbs.Count; i++) {
			Destroy(myOrbs[i]);
		}
		myOrbs.Clear();
	}
	
	/// <summary>
	/// Removes index 3 before index 1 so the first removal does not shift the second; orbs 0 and 2
	/// remain.
	/// </summary>
	public void TakeHitAt4Orbs() {
		if (myOrbs.Count > 3) {
			Destroy(myOrbs[3]);
			myOrbs.RemoveAt(3);
			myOrbOrbits.RemoveAt(3);
		}
		if (myOrbs.Count > 1) {
			Destroy(myOrbs[1]);
			myOrbs.RemoveAt(1);
			myOrbOrbits.RemoveAt(1);
		}
	}
}
