/*
 * Carries an object straight across a rectangle from one edge to the opposite edge. Start uses
 * SpawnID to pick the axis, the direction, the speed and an optional extra motion, and Update then
 * moves it each frame until it reaches its target. SD_Direction and SD_Pathing hold the ranges
 * that turn SpawnID into odds. Once the target is reached, Done stays true and the object stays
 * put; Stop makes Update return early without setting Done.
 */
using UnityEngine;

//Requires an Origin and a Destination, use this for anything that moves

[System.Serializable]
public class SD_Direction
{
	public float minOdds, maxOdds, minSpawn, maxSpawn;

}

[System.Serializable]
public class SD_Pathing
{
	public float minOdds, maxOdds, minSpawn, maxSpawn;

}

public class Transform_MoveFromPointToPoint : MonoBehaviour {

	public enum BonusMovement { None, Circles, Spinning, SineWave, CosineWave };
	public Vector2 Origin, Range;
	public float UnitsPerSecMin, UnitsPerSecMax, SpawnSpeedMod;
	public SD_Direction Direction;
	public SD_Pathing Pathing;
	private BonusMovement myBonusMovement;

	private float UnitsPerSec;
	public float UnitsPerSecond {get {return UnitsPerSec;}}
	private Vector2 targetPos;
	private Vector3 movement;
	private bool horizontal;
	private bool positive;
	private bool done;
	public bool Done {get {return done;}}

	//Bonus Movement Variables
	private float rotation;
	public int SpawnID {get;set;}
	private float fullRotationInSeconds;

	private float moveDistance;
	private float timeAlive;
	private float timeModifier = 1;
	private Vector3 basePosition;

	// Use this for initialization
	void Start () {
		//Determine the rate at which you move
		UnitsPerSec = Random.Range(UnitsPerSecMin, UnitsPerSecMax) * (1f + SpawnID / SpawnSpeedMod);

		//Determine spawning parameters
		float controllingValue = (SpawnID - Direction.minSpawn) / (Direction.maxSpawn - Direction.minSpawn);
		// SpawnID is mapped between minSpawn and maxSpawn, then clamped to the odds range: with
		// minSpawn 0, maxSpawn 10 and SpawnID 5 it gives 0.5, and odds of 0.1 to 0.8 keep it at
		// 0.5.
		controllingValue = Mathf.Clamp(controllingValue, Direction.minOdds, Direction.maxOdds);

		// A roll at or above the value picks a horizontal path, so a higher value makes vertical
		// paths more likely.
		if (Random.Range(0f, 1f) >= controllingValue)
		{
			horizontal = true;
			float y = Random.Range(-Range.y, Range.y);
			if (Random.Range(0, 2) == 0)
			{
				positive = true;
				// A horizontal path runs from -Origin.x to +Origin.x at a random height within
				// ±Range.y.
				transform.position = new Vector2(-Origin.x, y);
				targetPos = new Vector2(Origin.x, y);
				movement = new Vector2(1, 0);
			}
			else
			{
				positive = false;
				transform.position = new Vector2(Origin.x, y); 
				targetPos = new Vector2(-Origin.x, y); 
				movement = new Vector2(-1, 0);
			}
		}
		else
		{
			horizontal = false;
			float x = Random.Range(-Range.x, Range.x);
			if (Random.Range(0, 2) == 0)
			{
				positive = true;
				transform.position = new Vector2(x, -Origin.y);
				targetPos = new Vector2(x, Origin.y);
				movement = new Vector2(0, 1);
			}
			else
			{
				positive = false;
				transform.position = new Vector2(x, Origin.y);
				targetPos = new Vector2(x, -Origin.y);
				movement = new Vector2(0, -1);
			}
		}

		//Determine bonus movement
		controllingValue = (SpawnID - Pathing.minSpawn) / (Pathing.maxSpawn - Pathing.minSpawn);
		controllingValue = Mathf.Clamp(controllingValue, Pathing.minOdds, Pathing.maxOdds);

		if (Random.Range(0f, 1f) < controllingValue)
		{
			// The integer Random.Range excludes its upper bound, so this picks from all five
			// values, None included.
			myBonusMovement = (BonusMovement)Random.Range(0, 5);
		}

		// basePosition follows the straight path alone, and each frame's offset is added on top of
		// it, so the offsets do not pile up.
		basePosition = transform.position;
		switch (myBonusMovement)
		{
		case BonusMovement.Spinning:
			rotation = 0;
			fullRotationInSeconds = Random.Range(2f, 5f);
			break;
		case BonusMovement.Circles:
		case BonusMovement.SineWave:
		case BonusMovement.CosineWave:
			moveDistance = Random.Range(0.5f, 1.5f);
			timeModifier = Random.Range(0.75f, 2f);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (done)
			return;
		else if (movement == Vector3.zero)
			return;

		// timeModifier sets how fast the wave phase advances.
		timeAlive += Time.deltaTime * timeModifier;

		Vector3 bonusMovement;

		switch (myBonusMovement)
		{
		case BonusMovement.Spinning:
			rotation += Time.deltaTime / fullRotationInSeconds;
			// rotation is a fraction of one full turn and wraps back after passing 1.
			if (rotation > 1)
				rotation--;
			transform.eulerAngles = new Vector3(0f, 0f, rotation * 360f);
			bonusMovement = new Vector3(0f, 0f, 0f);
			break;
		case BonusMovement.CosineWave:
			bonusMovement = new Vector3(moveDistance * Mathf.Cos(timeAlive), 0f, 0f);
			break;
		case BonusMovement.SineWave:
			bonusMovement = new Vector3(0f, moveDistance * Mathf.Sin(timeAlive), 0f);
			break;
		case BonusMovement.Circles:
			bonusMovement = new Vector3(moveDistance * Mathf.Cos(timeAlive), moveDistance * Mathf.Sin(timeAlive), 0f);
			break;
		default:
			bonusMovement = new Vector3(0f, 0f, 0f);
			break;
		}


		basePosition += movement * Time.deltaTime * UnitsPerSec;
		transform.position = basePosition + bonusMovement;

		// The end check uses the position with the offset added, so a wave along the travel axis
		// can end the trip slightly early or late.
		if (horizontal)
		{
			if (positive)
			{
				done = transform.position.x >= targetPos.x;
			}
			else
			{
				done = transform.position.x <= targetPos.x;
			}
		}
		else
		{
			if (positive)
			{
				done = transform.position.y >= targetPos.y;
			}
			else
			{
				done = transform.position.y <= targetPos.y;
			}
		}

		if (done)
		{
			Debug.Log("We're done here!");
		}


	}

	public void Stop()
	{
		// With movement at zero, Update returns at once, so the object freezes in place while Done
		// stays false.
		movement = Vector2.zero;
	}
}
