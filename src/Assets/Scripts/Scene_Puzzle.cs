/*
 * Runs one grid puzzle level in which a light piece and a dark piece move one cell in the same
 * direction per move. Moves come from swipes, axis keys and on-screen buttons, wait in a queue,
 * and run one at a time once both pieces have stopped. The level is read from a text resource into
 * a `tiles` grid of demons, free energy and voids. After each move settles, `CheckWhatWeLandedOn`
 * decides pickups, kills, wins and losses. `AddMove` snapshots the board before every move so that
 * `Undo` can step back. `ResetLevel` rebuilds the level from the stored level lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene_Puzzle : MonoBehaviour
{
	private enum Directions {Right, Left, Down, Up};
	public GameObject dot_prefab;
	public GameObject light_prefab;
	public GameObject dark_prefab;
	public GameObject demon_prefab;
	public GameObject free_prefab;
	public GameObject void_prefab;
	public GameObject LevelName;
	public GameObject CurrScore;
	public GameObject TargetScore;
	public GameObject deathTrap_prefab;
	public GameObject[] Buttons;
	public GameObject SkipTimerText;
	public GameObject SkipLevelText;
	public GameObject SkipTimerLock;
	public GameObject[] Tutorials;
	public AudioClip AudDemonDeath;
	public AudioClip AudLightDeath;
	public AudioClip AudDarkDeath;
	public AudioClip AudFreeDeath;
	public AudioClip AudMove;
	public AudioClip AudMoveVoid;
	public AudioClip AudVoidCrackle;

	private string targetScene;
	private List<Collider_Button> buttons;
	private LightMovement lightMove;
	private DarkMovement darkMove;
	private IntPair lightPos;
	private IntPair darkPos;
	private TextMesh myMovesText;
	private TileItem[,] tiles;
	private List<GameObject> deathTraps = new List<GameObject>();
	private List<GameObject> dots = new List<GameObject>();
	/// <summary>
	/// Pending moves, oldest first; `Update` takes at most one per frame and only while `CanMove`
	/// is true.
	/// </summary>
	private List<Directions> moveQueue = new List<Directions>();
	private Vector3 mouseDownPosition;
	private int demonCount;
	private bool nothingMoving;
	private bool lost;
	private bool won;
	private GameObject tutorial;
	private int gridWidth;
	private int gridHeight;
	/// <summary>
	/// Starts each level at 1 and rises with each free energy collected; the light piece can kill a
	/// demon only if this is at least the demon's Power.
	/// </summary>
	private int energyCount = 1;
	private float spaceDistance = 1f;
	/// <summary>
	/// Recomputed by `LoadNewLevel` from the grid size; `GetPosition` multiplies every cell offset
	/// by it.
	/// </summary>
	public  static float Scale = 0.475f;
	private string[] levelLines;
	/// <summary>
	/// One snapshot per move, taken before the pieces move; `Undo` pops the last one.
	/// </summary>
	private List<MapState> myMapStates = new List<MapState>();
	private int myMoves;
	private int targetMoves;
	private TextMesh skipTimerText;
	private SpriteRenderer skipTimerLockArt;
	private Animator skipLevelText;
	/// <summary>
	/// Starts at 60.99 so the whole-second display starts at 60; skipping is allowed only once this
	/// drops below 1.
	/// </summary>
	private float skipTimer = 60.99f;
	/// <summary>
	/// Previous and current raw axis values, kept so a held key counts as a single press.
	/// </summary>
	private float xAxisPrev = 0;
	private float xAxisCurr = 0;
	private float yAxisPrev = 0;
	private float yAxisCurr = 0;
	private bool xJustPressed;
	private bool yJustPressed;

	/// <summary>
	/// `nothingMoving` is only set true after both pieces report inactive, so input is ignored
	/// during animation, after a loss and after a win.
	/// </summary>
	public bool CanMove
	{
		get {return nothingMoving && !lost && !won;}
	}
	void Start()
	{
		skipTimerText = SkipTimerText.GetComponent<TextMesh>();
		skipTimerLockArt = SkipTimerLock.GetComponent<SpriteRenderer>();
		skipLevelText = SkipLevelText.GetComponent<Animator>();
		// On platforms other than the two web players, the buttons at these indices are destroyed;
		// the same list then keeps them out of `buttons`. On a web player the list stays empty and
		// every button is kept.
		List<int> lookForNull = new List<int>();
		buttons = new List<Collider_Button>();
		if (Application.platform != RuntimePlatform.OSXWebPlayer && Application.platform != RuntimePlatform.WindowsWebPlayer)
		{
			lookForNull.Add(1);
			lookForNull.Add(2);
			lookForNull.Add(3);
			lookForNull.Add(4);
			lookForNull.Add(8);
			lookForNull.Add(9);
			lookForNull.Add(10);
			foreach (int i in lookForNull)
			{
				Buttons[i].SetActive(false);
				Destroy(Buttons[i]);
			}
		}
		for (int i = 0; i < Buttons.Length; i++)
		{
			if (!lookForNull.Contains(i))
			{
				buttons.Add(Buttons[i].GetComponent<Collider_Button>());
			}
		}
		LoadNewLevel();
	}
	
	/// <summary>
	/// Centres the grid on the origin, then shifts it right by 1. Row 0 is at the top. For example,
	/// with gridWidth 5, x 0 and Scale 0.475, xPos is -2 × 0.475 + 1 = 0.05. Indices of -1 or
	/// gridWidth give the border cells where death traps go.
	/// </summary>
	private Vector3 GetPosition(int x, int y)
	{
		float xPos = ((gridWidth-1)/(-2.0f) + x) * spaceDistance * Scale + 1f;
		float yPos = ((gridHeight-1)/(2.0f) - y) * spaceDistance * Scale;
		return new Vector3(xPos, yPos, 0);
	}
	private Vector3 GetPosition(IntPair pos)
	{
		return GetPosition(pos.x, pos.y);
	}
	void Update()
	{
		// Once the integer part reaches 0, the countdown text is cleared, the lock art turns
		// transparent and the skip prompt appears. After that the value is below 1, so this block
		// stops running.
		if (skipTimer >= 1)
		{
			skipTimer -= Time.deltaTime;
			skipTimerText.text = ((int)skipTimer).ToString();
			if((int)skipTimer == 0)
			{
				skipTimerText.text = string.Empty;
				skipTimerLockArt.color = new Color(1, 1, 1, 0);
				skipLevelText.SetBool("Visible", true);
			}
		}
		// A scene button ends the frame and changes scene 0.4 s later. A function button calls the
		// method of this class that its target names. The private `AddQueue`, `Mute` and `Volume`
		// methods have no direct caller here, so this is how they are reached. A chosen button
		// also stops the same click from counting as a swipe.
		bool chosenButton = false;
		for (int i = 0; i < buttons.Count; i++)
		{
			if (buttons[i].Chosen)
			{
				targetScene = buttons[i].MyTarget;
				if (buttons[i].MyTargetType == Collider_Button.TargetType.Scene)
				{
					Invoke("ChangeScene", 0.4f);
					return;
				}
				else if (buttons[i].MyTargetType == Collider_Button.TargetType.Function)
				{
					Invoke(buttons[i].MyTarget, 0f);
					buttons[i].Unchoose();
					chosenButton = true;
				}
			}
		}
		if (Input.GetMouseButtonDown(0) && !chosenButton)
		{
			mouseDownPosition = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0) && !chosenButton)
		{
			// A swipe needs a squared length of at least 5000 pixels, about 71 pixels. Its axes
			// must also differ by more than 0.3. The larger axis picks the direction. For example,
			// (100, 20) gives 10400 and becomes Right. Screen y grows upward, so a positive y
			// means Up.
			Vector2 move = Input.mousePosition - mouseDownPosition;
			float distance = move.SqrMagnitude();
			Debug.Log("Distance is "+distance+", Heading is "+move);
			if (distance >= 5000)
			{
				if ((Mathf.Abs(Mathf.Abs(move.x)-Mathf.Abs(move.y))) > 0.3f)
				{
					if (Mathf.Abs(move.x) > Mathf.Abs(move.y))
					{
						if (move.x > 0)
						{
							moveQueue.Add(Directions.Right);
						}
						else
						{
							moveQueue.Add(Directions.Left);
						}
					}
					else
					{
						if (move.y > 0)
						{
							moveQueue.Add(Directions.Up);
						}
						else
						{
							moveQueue.Add(Directions.Down);
						}
					}
				}
			} 
		}
		// Only a change from 0 to nonzero counts, so holding a direction key queues one move.
		UpdateAxis();

		if (xJustPressed){
			if(xAxisCurr > 0){
				moveQueue.Add(Directions.Right);
			}
			else if(xAxisCurr < 0){
				moveQueue.Add(Directions.Left);
			}
		}
		if (yJustPressed){
			if (yAxisCurr > 0){
				moveQueue.Add(Directions.Up);
			}
			else if(yAxisCurr < 0){
				moveQueue.Add(Directions.Down);
			}
		}

		// Polls the movers while they animate. Landing is resolved once, on the first frame in
		// which both have stopped.
		if(!nothingMoving)
		{
			nothingMoving = !lightMove.IsActive && !darkMove.IsActive;
			if (nothingMoving)
			{
				CheckWhatWeLandedOn();
			}
		}
		// A move only leaves the queue once it is actually performed, so inputs made during an
		// animation wait their turn.
		if (CanMove)
		{
			if (moveQueue.Count >= 1)
			{
				switch (moveQueue[0])
				{
				case Directions.Right:
					MoveRight();
					break;
				case Directions.Left:
					MoveLeft();
					break;
				case Directions.Up:
					MoveUp();
					break;
				case Directions.Down:
					MoveDown();
					break;
				default:
					break;
				}
				moveQueue.RemoveAt(0);
			}
		}
		if (Input.GetButtonDown("Reset"))
		{
			ResetLevel();
		}
		if (Input.GetButtonDown("Undo"))
		{
			Undo();
		}
		if (Input.GetButtonDown("Skip"))
		{
			Skip();
		}
	}

	private void UpdateAxis()
	{
		xJustPressed = false;
		yJustPressed = false;

		xAxisPrev = xAxisCurr;
		xAxisCurr = Input.GetAxisRaw("Horizontal");

		if (xAxisCurr != 0 && xAxisPrev == 0){
			xJustPressed = true;
		}
		

		yAxisPrev = yAxisCurr;
		yAxisCurr = Input.GetAxisRaw("Vertical");

		if (yAxisCurr != 0 && yAxisPrev == 0){
			yJustPressed = true;
		}
	}

	private void ChangeScene()
	{
		Global.ChangeScene(targetScene);
	}
	private void AddQueueUp()
	{
		moveQueue.Add(Directions.Up);
	}
	private void AddQueueDown()
	{
		moveQueue.Add(Directions.Down);
	}
	private void AddQueueRight()
	{
		moveQueue.Add(Directions.Right);
	}
	private void AddQueueLeft()
	{
		moveQueue.Add(Directions.Left);
	}
	/// <summary>
	/// The dark piece is checked first. It dies off the grid or on any demon, whatever the demon's
	/// Power. Either piece collects free energy. The light piece kills a demon only if energyCount
	/// is at least its Power; for example, energy 2 against an E3 demon kills the light piece
	/// instead. Void kills the light piece; the dark piece never ends on one because the move
	/// methods slide it past voids.
	/// </summary>
	private void CheckWhatWeLandedOn()
	{
		if (darkPos.x < 0 || darkPos.x >= gridWidth || darkPos.y < 0 || darkPos.y >= gridHeight)
		{
			lost = true;
			darkMove.Die();
			audio.PlayOneShot(AudDarkDeath);
		}
		else if (tiles[darkPos.x, darkPos.y] != null)
		{
			switch (tiles[darkPos.x, darkPos.y].myType)
			{
			case TileItem.TileType.Demon:
				lost = true;
				darkMove.Die();
				audio.PlayOneShot(AudDarkDeath);
				break;
			case TileItem.TileType.FreeEnergy:
				energyCount++;
				lightMove.AddEnergy();
				audio.PlayOneShot(AudFreeDeath);
				tiles[darkPos.x, darkPos.y].Die();
				tiles[darkPos.x, darkPos.y] = null;
				break;
			default:
				break;
			}
		}
		if (lightPos.x < 0 || lightPos.x >= gridWidth || lightPos.y < 0 || lightPos.y >= gridHeight)
		{
			lost = true;
			lightMove.Die();
			audio.PlayOneShot(AudLightDeath);
		}
		else if (tiles[lightPos.x, lightPos.y] != null)
		{
			switch (tiles[lightPos.x, lightPos.y].myType)
			{
			case TileItem.TileType.Demon:
				if(energyCount >= tiles[lightPos.x, lightPos.y].Power)
				{
					tiles[lightPos.x, lightPos.y].Die();
					tiles[lightPos.x, lightPos.y] = null;
					audio.PlayOneShot(AudDemonDeath);
					demonCount--;
					// The `!lost` test blocks a win when the dark piece died in the same step. The
					// pending `FinishLevel` is cancelled if `ResetLevel` runs first.
					if (demonCount == 0 && !lost)
					{
						won = true;
						Invoke("FinishLevel", 1);
					}
				}
				else
				{
					lost = true;
					lightMove.Die();
					audio.PlayOneShot(AudLightDeath);
				}
				break;
			case TileItem.TileType.FreeEnergy:
				energyCount++;
				lightMove.AddEnergy();
				audio.PlayOneShot(AudFreeDeath);
				tiles[lightPos.x, lightPos.y].Die();
				tiles[lightPos.x, lightPos.y] = null;
				break;
			case TileItem.TileType.Void:
				lost = true;
				lightMove.Die();
				audio.PlayOneShot(AudLightDeath);
				break;
			default:
				break;
			}
		}
		// A loss restarts the level after 1 second, which leaves time for the death animation and
		// sound.
		if (lost)
		{
			Invoke("ResetLevel", 1);
		}
	}

	/// <summary>
	/// Allowed only after the countdown has finished and before a win. The score is stored as -1 to
	/// mark a skipped level.
	/// </summary>
	private void Skip()
	{
		if(skipTimer >= 1 || won)
		{
			return;
		}
		myMoves = -1;
		FinishLevel();
	}
	
	/// <summary>
	/// Each world has 5 levels. After level 5 the next scene is the cutscene named after the world
	/// just finished. For example, world 3 level 5 leads to "Cutscene3", with World set to 4 and
	/// Level to 1. World is capped at 6, but the scene name uses the value from before the cap.
	/// </summary>
	private void FinishLevel()
	{
		SaveManager.SetScore(Global.World, Global.Level, myMoves);
		Global.Level++;
		if (Global.Level > 5)
		{
			Global.Level = 1;
			Global.World++;
			string nextScene = "Cutscene" + (Global.World - 1);
			if (Global.World > 6)
			{
				Global.World = 6;
			}
			Global.ChangeScene(nextScene);
			return;
		}
		ClearOldLevelStuff();
		LoadNewLevel();
	}
	
	/// <summary>
	/// Destroys every spawned object, voids included. `LoadNewLevel` then allocates a new `tiles`
	/// array.
	/// </summary>
	private void ClearOldLevelStuff()
	{
		audio.Stop();
		moveQueue.Clear();
		myMapStates.Clear();
		for (int i = 0; i < deathTraps.Count; i++)
		{
			Destroy(deathTraps[i]);
		}
		deathTraps.Clear();
		for (int i = 0; i < dots.Count; i++)
		{
			Destroy(dots[i]);
		}
		dots.Clear();
		
		lightMove.Destroy();
		darkMove.Destroy();
		for (int x = 0; x < gridWidth; x++)
		{
			for (int y = 0; y < gridHeight; y++)
			{
				if (tiles[x, y] != null)
				{
					tiles[x, y].DestroyThis();
				}
			}
		}
	}
	
	private void LoadNewLevel()
	{
		if (tutorial != null)
		{
			Destroy(tutorial);
		}
		moveQueue.Clear();
		if (Global.World == -1)
		{
			Global.World = 1;
		}
		// In mode A the displayed name gets an "E-" prefix, and the resource name swaps it for
		// "A". For example, world 2 level 3 shows "E-2-3" and loads "A-2-3".
		string fileName = Global.World + "-" + Global.Level;
		if (SaveManager.myMode == SaveManager.PuzzleMode.A)
		{
			fileName = "E-" + fileName;
		}
        TextAsset textFile = Resources.Load(fileName.Replace("E", "A")) as TextAsset;
		LevelName.GetComponent<TextMesh>().text = fileName;
		// Every line but the last is a grid row of tab-separated tokens. The last line is the
		// target move count, so gridHeight is the line count minus one.
		levelLines = textFile.text.Split('\n');
		gridHeight = levelLines.Length - 1;
		targetMoves = int.Parse(levelLines[levelLines.Length - 1]);
		TargetScore.GetComponent<TextMesh>().text = targetMoves.ToString();
		skipTimerLockArt.color = new Color(1, 1, 1, 1);
		myMovesText = CurrScore.GetComponent<TextMesh>();
		
		if (Global.World == 1 && Global.Level == 1)
		{
			tutorial = Instantiate(Tutorials[0]) as GameObject;
		}
		else if (Global.World == 1 && Global.Level == 2 &&
		         SaveManager.myMode == SaveManager.PuzzleMode.Normal)
		{
			tutorial = Instantiate(Tutorials[1]) as GameObject;
		}
		else if (Global.World == 1 && Global.Level == 3 &&
		         SaveManager.myMode == SaveManager.PuzzleMode.A)
		{
			tutorial = Instantiate(Tutorials[1]) as GameObject;
		}
		
		energyCount = 1;
		demonCount = 0;
		myMoves = 0;
		won = false;
		lost = false;
		myMovesText.text = myMoves.ToString();
		skipTimer = 60.99f;
		skipLevelText.SetBool("Visible", false);
		for (int y = 0; y < levelLines.Length - 1; y++)
		{
			string[] items = levelLines[y].Split('\t');
			if (y == 0)
			{
				gridWidth = items.Length;
				tiles = new TileItem[gridWidth, gridHeight];
				// Grids taller than 5 or wider than 8 shrink, and the smaller factor wins. For
				// example, 7 rows and 10 columns give min(7.2/9, 10/12) = 0.8. Small grids use
				// Scale 1.
				float heightScale = 1f;
				if (gridHeight > 5)
				{
					heightScale = 7.2f / (gridHeight + 2);
				}
				float widthScale = 1f;
				if (gridWidth > 8)
				{
					widthScale = 10f / (gridWidth + 2);
				}
				Scale = Mathf.Min(widthScale, heightScale);
			}
			for (int x = 0; x < items.Length; x++)
			{
				Debug.Log("Making level part "+x+","+y+", which is '"+items[x]+"'");
				dots.Add(Instantiate(dot_prefab) as GameObject);
				dots[dots.Count - 1].transform.position = GetPosition(x, y);
				// "L" and "D" place the pieces, "F" free energy, "E1" to "E5" demons whose Power
				// is the digit, and "V" voids. "." is an empty cell. A dot is spawned under every
				// cell.
				switch (items[x])
				{
				case "L":
					GameObject LightObj = Instantiate(light_prefab) as GameObject;
					LightObj.transform.position = GetPosition(x, y);
					lightPos = new IntPair(x, y);
					lightMove = LightObj.GetComponent<LightMovement>();
					break;
				case "D":
					GameObject DarkObj = Instantiate(dark_prefab) as GameObject;
					DarkObj.transform.position = GetPosition(x, y);
					darkMove = DarkObj.GetComponent<DarkMovement>();
					darkPos = new IntPair(x, y);
					break;
				case "F":
					tiles[x,y] = (Instantiate(free_prefab) as GameObject).GetComponent<TileItem>();
					tiles[x,y].SetPosition(GetPosition(x, y));
					break;
				case "E3":
				case "E1":
				case "E2":
				case "E4":
				case "E5":
					tiles[x,y] = (Instantiate(demon_prefab) as GameObject).GetComponent<TileItem>();
					tiles[x,y].SetPosition(GetPosition(x, y));
					tiles[x,y].Power = int.Parse(items[x].Substring(1));
					demonCount++;
					break;
				case "V":
					tiles[x,y] = (Instantiate(void_prefab) as GameObject).GetComponent<TileItem>();
					tiles[x,y].SetPosition(GetPosition(x, y));
					Debug.Log("Making a Void!");
					audio.Play();
					break;
				default:
					if(!items[x].Equals("."))
					{
						Debug.Log("Unable to figure out what '"+items[x]+"' is at "+x+","+y);
					}
					break;
				}
			}
		}
		// Rings the grid with traps. The top and bottom rows run from -1 to gridWidth to cover the
		// corners, and the side columns add the remaining cells, for 2 × (gridWidth + 2) + 2 ×
		// gridHeight traps.
		for (int x = -1; x < gridWidth + 1; x++)
		{
			GameObject TrapObj = Instantiate(deathTrap_prefab) as GameObject;
			TrapObj.transform.position = GetPosition(x, -1);
			deathTraps.Add(TrapObj);
			TrapObj = Instantiate(deathTrap_prefab) as GameObject;
			TrapObj.transform.position = GetPosition(x, gridHeight);
			deathTraps.Add(TrapObj);
		}
		for (int y = 0; y < gridHeight; y++)
		{
			GameObject TrapObj = Instantiate(deathTrap_prefab) as GameObject;
			TrapObj.transform.position = GetPosition(-1, y);
			deathTraps.Add(TrapObj);
			TrapObj = Instantiate(deathTrap_prefab) as GameObject;
			TrapObj.transform.position = GetPosition(gridWidth, y);
			deathTraps.Add(TrapObj);
		}
	}
	/// <summary>
	/// Cancels a pending win, then respawns the pieces and every non-void tile from `levelLines`.
	/// Voids never change during play, so they are left in place. The skip timer and tutorial are
	/// not touched.
	/// </summary>
	private void ResetLevel()
	{
		CancelInvoke("FinishLevel");
		moveQueue.Clear();
		myMapStates.Clear();
		
		if (lightMove != null)
		{
			lightMove.Destroy();
		}
		if (darkMove != null)
		{
			darkMove.Destroy();
		}
		energyCount = 1;
		demonCount = 0;
		myMoves = 0;
		won = false;
		lost = false;
		myMovesText.text = "0";
		for (int y = 0; y < gridHeight; y++)
		{
			for (int x = 0; x < gridWidth; x++)
			{
				if (tiles[x,y] != null && tiles[x,y].myType != TileItem.TileType.Void)
				{
					tiles[x,y].DestroyThis();
					tiles[x,y] = null;
				}
			}
		}
		// This also reads the final move-count line, but its token matches no case.
		for (int y = 0; y < levelLines.Length; y++)
		{
			string[] items = levelLines[y].Split('\t');
			for (int x = 0; x < items.Length; x++)
			{
				switch (items[x])
				{
				case "L":
					GameObject LightObj = Instantiate(light_prefab) as GameObject;
					LightObj.transform.position = GetPosition(x, y);
					lightPos = new IntPair(x, y);
					lightMove = LightObj.GetComponent<LightMovement>();
					break;
				case "D":
					GameObject DarkObj = Instantiate(dark_prefab) as GameObject;
					DarkObj.transform.position = GetPosition(x, y);
					darkMove = DarkObj.GetComponent<DarkMovement>();
					darkPos = new IntPair(x, y);
					break;
				case "F":
					tiles[x,y] = (Instantiate(free_prefab) as GameObject).GetComponent<TileItem>();
					tiles[x,y].SetPosition(GetPosition(x, y));
					break;
				case "E3":
				case "E1":
				case "E2":
				case "E4":
				case "E5":
					tiles[x,y] = (Instantiate(demon_prefab) as GameObject).GetComponent<TileItem>();
					tiles[x,y].SetPosition(GetPosition(x, y));
					tiles[x,y].Power = int.Parse(items[x].Substring(1));
					demonCount++;
					break;
				default:
					break;
				}
			}
		}
	}
	/// <summary>
	/// The queue is cleared even when no undo happens. Only tiles missing now are recreated.
	/// Restoring free energy also takes back the energy it gave. Demon strings are read as one
	/// letter followed by their Power, so a stored "E3" becomes Power 3.
	/// </summary>
	private void Undo()
	{
		moveQueue.Clear();
		if (!CanMove)
		{
			return;
		}
		int currMap = myMapStates.Count-1;
		if (currMap < 0)
		{
			return;
		}
		lightPos = myMapStates[currMap].LightPos.Clone();
		darkPos = myMapStates[currMap].DarkPos.Clone();
		// Pieces glide back with 2f here; ordinary moves pass 1f.
		lightMove.MoveTo(GetPosition(lightPos), 2f);
		darkMove.MoveTo(GetPosition(darkPos), 2f);
		for (int i = 0; i < myMapStates[currMap].Positions.Count; i++)
		{
			if (tiles[myMapStates[currMap].Positions[i].x, myMapStates[currMap].Positions[i].y] == null)
			{
				switch (myMapStates[currMap].Items[i].Substring(0, 1))
				{
				case "F":
					energyCount--;
					lightMove.RemoveEnergy();
					tiles[myMapStates[currMap].Positions[i].x, myMapStates[currMap].Positions[i].y] = (Instantiate(free_prefab) as GameObject).GetComponent<TileItem>();
					tiles[myMapStates[currMap].Positions[i].x, myMapStates[currMap].Positions[i].y].SetPosition(GetPosition(myMapStates[currMap].Positions[i]));
					break;
				case "E":
					tiles[myMapStates[currMap].Positions[i].x, myMapStates[currMap].Positions[i].y] = (Instantiate(demon_prefab) as GameObject).GetComponent<TileItem>();
					tiles[myMapStates[currMap].Positions[i].x, myMapStates[currMap].Positions[i].y].SetPosition(GetPosition(myMapStates[currMap].Positions[i]));
					tiles[myMapStates[currMap].Positions[i].x, myMapStates[currMap].Positions[i].y].Power = int.Parse(myMapStates[currMap].Items[i].Substring(1));
					demonCount++;
					break;
                default:
                    break;
				}
			}
		}
		myMapStates.RemoveAt(currMap);
		myMoves--;
		if (myMoves < 0){
			myMoves = 0;
		}
		myMovesText.text = myMoves.ToString();
	}
	private void Mute()
	{
		AudioListener_VolumeControl.Instance.MuteToggle();
	}
	private void VolumeUp()
	{
		AudioListener_VolumeControl.Instance.ChangeMasterVolume(0.1f);
	}
	private void VolumeDown()
	{
		AudioListener_VolumeControl.Instance.ChangeMasterVolume(-0.1f);
	}
	/// <summary>
	/// The snapshot is taken before the positions change. The light piece steps one cell. The dark
	/// piece steps one cell, then keeps sliding over consecutive voids. For example, dark at x 1
	/// with voids at 2 and 3 ends at x 4. The bounds test comes first, so the array is never
	/// indexed off the grid, though a piece can end off it, which `CheckWhatWeLandedOn` treats as
	/// death.
	/// </summary>
	private void MoveRight()
	{
		if (!CanMove)
		{
			return;
		}
		AddMove();
		bool hitVoid = false;
		lightPos.x++;
		darkPos.x++;
		while (darkPos.x < gridWidth && tiles[darkPos.x, darkPos.y] != null && tiles[darkPos.x, darkPos.y].myType == TileItem.TileType.Void)
		{
			darkPos.x++;
			hitVoid = true;
		}
		lightMove.MoveTo(GetPosition(lightPos), 1f);
		darkMove.MoveTo(GetPosition(darkPos), 1f);
		// Hands control to `Update`, which waits for both movers to stop before resolving the
		// landing.
		nothingMoving = false;
		if (hitVoid)
		{
			audio.PlayOneShot(AudMoveVoid);
		}
		else
		{
			audio.PlayOneShot(AudMove);
		}
	}
	private void MoveLeft()
	{
		if (!CanMove)
		{
			return;
		}
		AddMove();
		bool hitVoid = false;
		lightPos.x--;
		darkPos.x--;
		while (darkPos.x >= 0 && tiles[darkPos.x, darkPos.y] != null && tiles[darkPos.x, darkPos.y].myType == TileItem.TileType.Void)
		{
			darkPos.x--;
			hitVoid = true;
		}
		lightMove.MoveTo(GetPosition(lightPos), 1f);
		darkMove.MoveTo(GetPosition(darkPos), 1f);
		nothingMoving = false;
		if (hitVoid)
		{
			audio.PlayOneShot(AudMoveVoid);
		}
		else
		{
			audio.PlayOneShot(AudMove);
		}
	}
	/// <summary>
	/// Up lowers y because row 0 is the top row.
	/// </summary>
	private void MoveUp()
	{
		if (!CanMove)
		{
			return;
		}
		AddMove();
		bool hitVoid = false;
		lightPos.y--;
		darkPos.y--;
		while (darkPos.y >= 0 && tiles[darkPos.x, darkPos.y] != null && tiles[darkPos.x, darkPos.y].myType == TileItem.TileType.Void)
		{
			darkPos.y--;
			hitVoid = true;
		}
		lightMove.MoveTo(GetPosition(lightPos), 1f);
		darkMove.MoveTo(GetPosition(darkPos), 1f);
		nothingMoving = false;
		if (hitVoid)
		{
			audio.PlayOneShot(AudMoveVoid);
		}
		else
		{
			audio.PlayOneShot(AudMove);
		}
	}
	private void MoveDown()
	{
		if (!CanMove)
		{
			return;
		}
		AddMove();
		bool hitVoid = false;
		lightPos.y++;
		darkPos.y++;
		while (darkPos.y < gridHeight && tiles[darkPos.x, darkPos.y] != null && tiles[darkPos.x, darkPos.y].myType == TileItem.TileType.Void)
		{
			darkPos.y++;
			hitVoid = true;
		}
		lightMove.MoveTo(GetPosition(lightPos), 1f);
		darkMove.MoveTo(GetPosition(darkPos), 1f);
		nothingMoving = false;
		if (hitVoid)
		{
			audio.PlayOneShot(AudMoveVoid);
		}
		else
		{
			audio.PlayOneShot(AudMove);
		}
	}

	/// <summary>
	/// At zero moves, snapshots left over from before are discarded. Voids are not recorded, since
	/// they never change and `Undo` never rebuilds them. The count stops at 99, but a snapshot is
	/// still added on every move.
	/// </summary>
	private void AddMove()
	{
		if (myMoves == 0)
		{
			myMapStates.Clear();
		}
		MapState m = new MapState();
		m.LightPos = lightPos.Clone();
		m.DarkPos = darkPos.Clone();
		for (int x = 0; x < gridWidth; x++)
		{
			for (int y = 0; y < gridHeight; y++)
			{
				if (tiles[x, y] != null && tiles[x, y].myType != TileItem.TileType.Void)
				{
					m.Positions.Add(new IntPair(x, y));
					m.Items.Add(tiles[x, y].ToString());
				}
			}
		}
		myMapStates.Add(m);
		myMoves++;
		if (myMoves > 99)
		{
			myMoves = 99;
		}
		myMovesText.text = myMoves.ToString();
	}
}
/// <summary>
/// Board snapshot for undo. `Positions` and `Items` are parallel lists: entry i of each describes
/// the same tile.
/// </summary>
public class MapState
{
	public IntPair LightPos;
	public IntPair DarkPos;
	public List<IntPair> Positions = new List<IntPair>();
	public List<string> Items = new List<string>();
}
