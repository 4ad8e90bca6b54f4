/*
 * Runs a tap-to-smash demon round. Update counts a timer down, faster as spawns add up, and each
 * time it runs out it creates a SmashDemon under DemonFolder with a back-reference, so the demon
 * can report kills through AddToScore and escapes through Missed. Every spawn also counts down
 * toward an energy bomb; UseEnergyBomb kills every current demon and raises the count needed for
 * the next bomb. When Missed takes the last life, spawning stops, the score is saved through
 * SaveManager, and the final score, leaderboard and art-unlock messages animate in; StartNewGame
 * animates them out and resets every counter. Menu buttons are polled each frame and dispatched by
 * method name through Invoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class Screen_Smashing : MonoBehaviour {
	
	private const int spawnsToBomb = 30; //this many demons must spawn
										 //before an energy bomb appears
	private const int bombBoostPerUse = 2; //this many more spawns are required
										   //after each energy bomb is used
	
	
	public GameObject[] Buttons;
	
	public GameObject DemonFolder;
	public GameObject smashDemon;
	public float MinSpawnTime;
	public float MaxSpawnTime;
	public float SpawnTimeMultiplier;
	
	public GameObject ScoreObject;
	public GameObject SpawnCountObj;
	public GameObject Life1;
	public GameObject Life2;
	public GameObject Life3;
	public GameObject LoseShadow;
	
	public GameObject[] HighScores;
	public GameObject FinalHighScore;
	public GameObject AgainButton;
	public GameObject QuitButton;
	

	public GameObject LightSpirit;
	public GameObject DarkSpirit;
	public GameObject LightSpiritHolder;
	
	public GameObject PointsToUnlockArt;
	public GameObject UnlockedArt;
	
	public GameObject NewHighScore;

	public GameObject EnergyBombPrefab;
	public GameObject BombFlash;

	public AudioClip AudLightDeath;
	public AudioClip AudDemonDeath;
	public AudioClip AudDarkDeath;
	public AudioClip AudFreeDeath;
	public AudioClip AudMoveVoid;

	private int totalSpawns;
	private int bombsUsed;
	/// <summary>
	/// Spawns left before a bomb may appear; it counts down to zero and stays there until
	/// UseEnergyBomb refills it.
	/// </summary>
	private int bombCounter;
	
	/// <summary>
	/// After Missed decrements it, this also indexes lifeAnims, so the three lives map to
	/// lifeAnims[2], [1] and [0] in that order.
	/// </summary>
	private int lives = 3;
	Animator[] lifeAnims;
	Animator loseShadow;
	Animator bombFlash;
	/// <summary>
	/// True while the game-over screen is not shown; StartNewGame plays the exit animations only
	/// when this is false, so the first game skips them.
	/// </summary>
	bool loseShadownHidden = true;
	
	private float timer;
	/// <summary>
	/// Scales how fast the timer drains: with SpawnTimeMultiplier 0.01 and 40 spawns it is 1.4, so
	/// each spawn interval passes 1.4 times faster.
	/// </summary>
	private float spawnTimeMultiplier;
	
	private TextMesh scoreText;
	private TextMesh spawnText;
	private float score;
	/// <summary>
	/// Shown value that eases toward score in Update instead of jumping.
	/// </summary>
	private float displayScore;
	
	private List<HighScore> highScores;
	private List<Collider_Button> buttons;
	
	private string targetScene;
	private HighScore finalHighScore;
	private HighScore againButton;
	private HighScore quitButton;
	private HighScore lightSpirit;
	private HighScore darkSpirit;
	private HighScore pointsToUnlockArt;
	private HighScore unlockedArt;
	private HighScore newHighScoreMessage;
	private bool newHighScore;
	
	/// <summary>
	/// Demon-locked art entries not yet unlocked by the saved high demon score, in file order;
	/// Missed removes entries as they are unlocked.
	/// </summary>
	private List<Gallery_Data> myGalleryData = new List<Gallery_Data>();
	/// <summary>
	/// Bomb object currently on the field; while it is not null no new bomb is made and AddToScore
	/// applies its 1.5 boost.
	/// </summary>
	private GameObject myEnergyBomb;
	private EnergyBomb bombCode;
	
	// Use this for initialization
	void Start () {
		// Caches components from the inspector-linked objects; StartNewGame uses lifeAnims,
		// scoreText and loseShadow, so it must run after these lookups.
		lifeAnims = new Animator[3];
		scoreText = ScoreObject.GetComponent<TextMesh>();
		spawnText = SpawnCountObj.GetComponent<TextMesh>();
		lifeAnims[0] = Life1.GetComponent<Animator>();
		lifeAnims[1] = Life2.GetComponent<Animator>();
		lifeAnims[2] = Life3.GetComponent<Animator>();
		loseShadow = LoseShadow.GetComponent<Animator>();
		
		bombFlash = BombFlash.GetComponent<Animator>();
		
		highScores = new List<HighScore>();
		for (int i = 0; i < HighScores.Length; i++) {
			highScores.Add(HighScores[i].GetComponent<HighScore>());
		}
		
		finalHighScore = FinalHighScore.GetComponent<HighScore>();
		againButton = AgainButton.GetComponent<HighScore>();
		quitButton = QuitButton.GetComponent<HighScore>();
		
		lightSpirit = LightSpirit.GetComponent<HighScore>();
		darkSpirit = DarkSpirit.GetComponent<HighScore>();
		pointsToUnlockArt = PointsToUnlockArt.GetComponent<HighScore>();
		unlockedArt = UnlockedArt.GetComponent<HighScore>();
		
		newHighScoreMessage = NewHighScore.GetComponent<HighScore>();
		
		buttons = new List<Collider_Button>();
		for (int i = 0; i < Buttons.Length; i++) {
			buttons.Add(Buttons[i].GetComponent<Collider_Button>());
		}
		
		StartNewGame();
		LoadArtUnlockInfo();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Reset")) {
			StartNewGame();
			return;
		}
		
		// Each frame the shown score moves 5*deltaTime of the remaining gap. Because Lerp never
		// quite lands, it snaps once the whole part is one below score: score 100 and shown 99.3
		// gives 99 == 99, so it becomes 100.
		if (displayScore < score) {
			displayScore = Mathf.Lerp(displayScore, score, Time.deltaTime * 5);
			if ((int)score-1 == (int)displayScore) {
				displayScore = score;
			}
			scoreText.text = ((int)displayScore).ToString();
		}
		
		// A Scene target changes scene after 0.4 s and ends this frame; a Function target calls
		// the named method on this component and is unchosen so it fires once. Enter and exit
		// flags are cleared before their named handlers run.
		for (int i = 0; i < buttons.Count; i++) {
			if (buttons[i].Chosen) {
				targetScene = buttons[i].MyTarget;
				if (buttons[i].MyTargetType == Collider_Button.TargetType.Scene) {
					Invoke("ChangeScene", 0.4f);
					return;
				}
				if (buttons[i].MyTargetType == Collider_Button.TargetType.Function) {
					Invoke(buttons[i].MyTarget, 0);
					buttons[i].Unchoose();
				}
			}
			if (buttons[i].Entered) {
				buttons[i].Entered = false;
				Invoke(buttons[i].OnEnterFunction, 0);
			}
			if (buttons[i].Exited) {
				buttons[i].Exited = false;
				Invoke(buttons[i].OnExitFunction, 0);
			}
		}
		// Once lives reach zero nothing more spawns, but the score display and buttons above keep
		// updating.
		if (lives == 0) {
			return;
		}
		timer -= Time.deltaTime * spawnTimeMultiplier;
		if (timer <= 0) {
			totalSpawns++;
			// The counter stops at zero, so the bomb appears on the spawn that brings it to zero,
			// or on the first spawn after that with no bomb out.
			if (bombCounter > 0)
				bombCounter--;
			//only make an energy bomb once enough demons have spawned and none is out
			if (bombCounter == 0 && myEnergyBomb == null)
				MakeEnergyBomb();
			
			spawnText.text = totalSpawns.ToString();
			// Demons are parented to DemonFolder so RemoveAllDemons and UseEnergyBomb can find
			// them all with GetComponentsInChildren.
			GameObject tempDemon = (GameObject)Instantiate(smashDemon);
			tempDemon.transform.parent = DemonFolder.transform;
			SmashDemon sd = tempDemon.GetComponent<SmashDemon>();
			// Both must be set here: Unity runs the demon's Start later, and Start reads SpawnID
			// to choose the demon's orbs.
			sd.SetParent(this);
			sd.SpawnID = totalSpawns;
			
			spawnTimeMultiplier = 1+(SpawnTimeMultiplier*totalSpawns);
			timer = Random.Range(MinSpawnTime, MaxSpawnTime);
		}
	}
	
	/// <summary>
	/// Sets each life animator to "dead" 0 and clears it to -1 after 0.01 s through ClearLifeAnim.
	/// This class uses that set-then-clear pattern for all its animator values, so each one acts
	/// only once.
	/// </summary>
	private void StartNewGame() {
		lifeAnims[0].SetInteger("dead", 0);
		lifeAnims[1].SetInteger("dead", 0);
		lifeAnims[2].SetInteger("dead", 0);
		Invoke("ClearLifeAnim", 0.01f);
		timer = Random.Range(MinSpawnTime, MaxSpawnTime);
		spawnTimeMultiplier = 1;
		lives = 3;
		score = 0;
		displayScore = 0;
		bombsUsed = 0;
		bombCounter = spawnsToBomb;
		totalSpawns = 0;
		scoreText.text = "0";
		
		RemoveAllDemons();
		
		if (!loseShadownHidden) {
			loseShadownHidden = true;
			Debug.Log("Setting shadow as hidden");
			loseShadow.SetInteger("mode", 2);
			finalHighScore.LeaveAfter(0.2f);
			againButton.LeaveAfter(0.0f);
			quitButton.LeaveAfter(0.0f);
			pointsToUnlockArt.LeaveAfter(0.1f);
			unlockedArt.LeaveAfter(0.1f);
			
      		Invoke("FixShadowAnim", 0.01f);
			float delay = 0.1f;
			float iterativeDelay = 0.05f;
			// Leaderboard rows leave one after another, 0.05 s apart: at 0.1, 0.15, 0.2 s and so
			// on.
			for (int i = 0; i < highScores.Count; i++) {
				highScores[i].LeaveAfter(delay+(i*iterativeDelay));
			}
			
			// The spirits and message entered only when the score reached the leaderboard, so they
			// leave only then.
			if (newHighScore) {
				newHighScore = false;
				darkSpirit.LeaveAfter(0.1f);
				lightSpirit.LeaveAfter(0.1f);
				newHighScoreMessage.LeaveAfter(0.1f);
			}
		}	
	}
	
	/// <summary>
	/// Does nothing after game over. Uses integer division, so the multiplier rises by one every 25
	/// spawns; it is then multiplied by 1.5 while a bomb exists and truncated. Example: 100 at 60
	/// spawns with a bomb gives 100*3*1.5 = 450.
	/// </summary>
	public void AddToScore(float scoreIn) {
		
		if (lives == 0) {
			return;
		}
		float bombBoost = 1f;
		//50 percent boost while energy bomb is active
		if (myEnergyBomb != null)
			bombBoost = 1.5f;
		
		score += (int)(scoreIn * (1 + (totalSpawns/25)) * bombBoost);
	}
	
	public void Missed() {
		if (lives <= 0) {
			return;
		}
		audio.PlayOneShot(AudMoveVoid);
		// Lives are decremented before indexing, so lives 3 uses lifeAnims[2] and the guard above
		// keeps the index from going below 0.
		lives--;
		Debug.Log("Setting life counter to DEAD: "+lives);
		lifeAnims[lives].SetInteger("dead", 1);
		Invoke("ClearLifeAnim", 0.01f);
		
		if (lives == 0) {
			Invoke("LostSFX", 0.5f);
			loseShadownHidden = false;
			loseShadow.SetInteger("mode", 1);
			Invoke("FixShadowAnim", 0.01f);
			RemoveAllDemons();
			
			// A bomb still on the field is destroyed and bombCode is nulled at game over.
			if (bombCode != null) {
				bombCode.DestroyThis();
				bombCode = null;
			}
			
			// myPlace is the leaderboard position SaveManager returns, with 0 the top; it is
			// compared with MAX_HIGHSCORES below to decide whether the score placed.
			int myPlace = SaveManager.AddHighSmashScore((int)score);
			List<int> highScoresList = SaveManager.GetSmashHighScores();
			
			float delay = 0.2f;
			float iterativeDelay = 0.1f;
			
			finalHighScore.SetScore((int)score);
			finalHighScore.EnterAfter(0.2f);
			pointsToUnlockArt.EnterAfter(1f);
			unlockedArt.EnterAfter(1f);
			
			string pointsToUnlockString = string.Empty;
			string unlockedArtString = string.Empty;
			string newHighScoreString = string.Empty;
			
			//if we haven't unlocked anything, we don't need to worry
			if (myGalleryData.Count == 0) {
			} else if (myGalleryData[0].number <= (int)score) {
				//otherwise, if there is at least one we'll check the first to see if
				//we've unlocked something
				for (int i = 0; i < myGalleryData.Count; i++) {
					// Removes every entry whose threshold the score meets. i steps back after
					// RemoveAt so the shifted next entry is not skipped, and the last entry
					// removed names the art shown. The branch depends only on the first entry, so
					// if its threshold is unmet the points-needed message is shown.
					if (myGalleryData[i].number <= (int)score) {
						pointsToUnlockString = Language.GetString("smash_unlockednew");
						unlockedArtString = myGalleryData[i].name;
						myGalleryData.RemoveAt(i);
						i--;
					}
				}
			} else {
				//or else tell us how many points we need to unlock the next thing
				pointsToUnlockString = Language.GetString("smash_pointstounlock").Replace("{0}", (myGalleryData[0].number-(int)score).ToString());
			}

			pointsToUnlockArt.SetText(pointsToUnlockString);
			unlockedArt.SetText(unlockedArtString);
			
			#region high score stuff
			if (myPlace < SaveManager.MAX_HIGHSCORES) {
				
				if (myPlace == 0) {
					newHighScoreString = Language.GetString("smash_newhighscore");
				} else {
					newHighScoreString = Language.GetString("smash_leaderboardscore");
				}
				
				newHighScoreMessage.SetText(newHighScoreString);
				newHighScore = true;
				quitButton.EnterAfter(2f);
				againButton.EnterAfter(2f);
				
				float adjust;
				// The holder moves down 0.7 units per place: place 0 gives 3.5 - 0.55 = 2.95,
				// place 2 gives 1.55.
				adjust = 3.5f - (0.7f*myPlace) - 0.55f;
				LightSpiritHolder.transform.position = new Vector3(0, adjust, 0);
				lightSpirit.EnterAfter(1f);
				darkSpirit.EnterAfter(1f);
				newHighScoreMessage.EnterAfter(0.5f);
			} else {
				quitButton.EnterAfter(1f);
				againButton.EnterAfter(1f);
			}
			#endregion
			
        	// Fills one row per HighScore object from SaveManager's list, so the list needs at
        	// least highScores.Count entries; the rows enter 0.1 s apart starting at 0.2 s.
        	for (int i = 0; i < highScores.Count; i++) {
				highScores[i].SetScore(highScoresList[i]);
				highScores[i].MakeStringVanish("0");
				highScores[i].EnterAfter(delay+(i*iterativeDelay));
			}
		}
	}
	
	private void LostSFX() {
		audio.PlayOneShot(AudLightDeath);
	}
	
	/// <summary>
	/// Clears the shadow mode to -1 just after it was set, so the animator sees the value only
	/// once.
	/// </summary>
	private void FixShadowAnim() {
		loseShadow.SetInteger("mode", -1);
	}
	
	/// <summary>
	/// targetScene was stored in Update when the button was chosen.
	/// </summary>
	private void ChangeScene() {
		Global.ChangeScene(targetScene);
	}
	
	/// <summary>
	/// Reads the "gallery" XML from Resources and keeps an image only if its locktype is Demon and
	/// its locknumber is above the saved high demon score. Child order matters: a locknumber before
	/// locktype would be excluded first and then re-enabled by locktype.
	/// </summary>
	private void LoadArtUnlockInfo() {
		TextAsset textSource = (TextAsset)Resources.Load("gallery");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		// With no resolver, external references in the XML are not fetched.
		doc.XmlResolver = null;
		doc.LoadXml(textSource.text);
		
		System.Xml.XmlNodeList imageNodes = doc.GetElementsByTagName("image");
		foreach(System.Xml.XmlNode imageInfo in imageNodes)
		{
			System.Xml.XmlNodeList imageContent = imageInfo.ChildNodes;
			Gallery_Data temp = new Gallery_Data();
			bool shouldAdd = false;
			foreach(System.Xml.XmlNode content in imageContent) {
				if (content.Name == "name") {
					temp.name = content.InnerText;
				} else if (content.Name == "locktype") {
					temp.locktype = (Gallery_Data.LockType)System.Convert.ToInt32(content.InnerText);
					if (temp.locktype == Gallery_Data.LockType.Demon) {
						shouldAdd = true;
					}
				} else if (content.Name == "locknumber") {
					temp.number = System.Convert.ToInt32(content.InnerText);
					if (temp.number <= SaveManager.GetHighDemonScore()) {
						shouldAdd = false;
					}
				}
			}
			if (shouldAdd) {
				Debug.Log(temp.ToString());
				myGalleryData.Add(temp);
			}
		}
	}
	
	private void MakeEnergyBomb() {
		myEnergyBomb = (GameObject)Instantiate(EnergyBombPrefab);
		// The bomb lands at a random point within x -5..5 and y -2.5..2.5.
		myEnergyBomb.transform.position = new Vector3( Random.Range(-5f,5f), Random.Range(-2.5f, 2.5f), 0);
		bombCode = myEnergyBomb.GetComponent<EnergyBomb>();
		bombCode.SetParent(this);
	}
	
	/// <summary>
	/// Each use raises the spawns needed for the next bomb: 32 after the first use, 34 after the
	/// second. The bomb is destroyed and every demon under DemonFolder gets LightBombDemon.
	/// </summary>
	public void UseEnergyBomb() {
		audio.PlayOneShot(AudFreeDeath);
		bombsUsed++;
		//require another set of spawns before allowing another
		bombCounter = spawnsToBomb + (bombsUsed * bombBoostPerUse);
		//make sure we delete the energy bomb object
		Debug.Log("Using Energy Bomb");
		bombFlash.SetInteger("mode", 1);
		Invoke("ClearBombAnim", 0.1f);
		bombCode.DestroyThis();
		bombCode = null;
		//tell all the spawns they need to die
		SmashDemon[] tempDemons = DemonFolder.GetComponentsInChildren<SmashDemon>();
		foreach(SmashDemon sd in tempDemons) {
			sd.LightBombDemon();
		}
	}
	
	private void RemoveAllDemons() {
		SmashDemon[] tempDemons = DemonFolder.GetComponentsInChildren<SmashDemon>();
		foreach(SmashDemon sd in tempDemons) {
			sd.RemoveDemon();
		}
	}
	
	public void DemonDiedSound() {
		// Volume varies from 0.6 to 0.8 so repeated kills sound less uniform.
		audio.PlayOneShot(AudDemonDeath,Random.Range(0.6f,0.8f));
	}

	private void ClearBombAnim() {
		bombFlash.SetInteger("mode", -1);
	}
	
	/// <summary>
	/// Clears all three life animators, not only the one that changed.
	/// </summary>
	private void ClearLifeAnim() {
		for (int i = 0; i < lifeAnims.Length; i++) {
			lifeAnims[i].SetInteger("dead", -1);
		}
	}
}
