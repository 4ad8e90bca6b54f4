/*
 * Moves a light piece toward a target at a set pace and keeps one child spirit orb per unit of
 * energy. MoveTo sets the target, and Update steps toward it each frame, snapping onto it once
 * both axes have reached or passed it. AddEnergy and RemoveEnergy keep energy equal to the orb
 * count and renumber every orb after each change.
 */
using UnityEngine;
using System.Collections.Generic;
//Controls Light ojbect on the board, allows for movement in X and Y, to be dragged or auto-correcting after swipe
public class LightMovement : MonoBehaviour {

	public GameObject SpiritOrb;
	private Animator anim;
	public GameObject EnergyGainAnim;

	private Vector3 targetPos;
	private Vector3 moveDistance;
	private bool moving;
	private bool dying;
	public float moveTime;
	private ParticleSystem sparkles;

	/// <summary>
	/// True while moving or while the dying animation plays.
	/// </summary>
	public bool IsActive
	{
		get
		{
			return moving || dying;
		}
	}

	/// <summary>
	/// Starts at 1 to match the single orb that Start creates.
	/// </summary>
	private int energy = 1;
	private float timeMod = 1.0f;

	private List<OrbitOrb> myOrbs = new List<OrbitOrb>();

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();

		GameObject go = (GameObject)Instantiate(SpiritOrb);
		go.transform.parent = transform;
		OrbitOrb oo = go.GetComponent<OrbitOrb>();
		oo.Init(0, 1);
		oo.T = Random.Range(0, Mathf.PI * 2);
		myOrbs.Add(oo);
		sparkles = transform.GetComponentInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if (moving)
		{
			// Each frame covers moveDistance * deltaTime / moveTime * timeMod, so the trip takes
			// moveTime / timeMod seconds; for example, moveTime 0.5 and tMod 2 give 0.25 s.
			transform.position = transform.position + (moveDistance * Time.deltaTime / moveTime * timeMod);
			if (PositionPastTarget(targetPos, moveDistance))
			{
				StopMoving();
				// Snapping removes the overshoot left by the last frame's step.
				transform.position = targetPos;
			}
		}
	}

	private bool PositionPastTarget(Vector3 target, Vector3 movement)
	{
		// An axis with no movement starts true and stays true, so only the moving axes have to
		// reach the target.
		bool X = true;
		bool Y = true;

		if (movement.x < 0)
		{
			if (transform.position.x > target.x)
			{
				X = false;
			}
		}

		if (movement.x > 0)
		{
			if (transform.position.x < target.x)
			{
				X = false;
			}
		}


		if (movement.y < 0)
		{
			if (transform.position.y > target.y)
			{
				Y = false;
			}
		}

		if (movement.y > 0)
		{
			if (transform.position.y < target.y)
			{
				Y = false;
			}
		}

		return X && Y;
	}

	public void AddEnergy()
	{
		GameObject go = (GameObject)Instantiate(EnergyGainAnim);
		go.transform.position = transform.position;

		energy++;

		go = (GameObject)Instantiate(SpiritOrb);
		go.transform.parent = transform;
		myOrbs.Add(go.GetComponent<OrbitOrb>());
		// Every orb, the new one included, is reset to the first orb's phase T before being
		// renumbered.
		float t = myOrbs[0].T;

		for (int i = 0; i < energy; i++)
		{
			myOrbs[i].ChangeNumbers(i, energy);
			myOrbs[i].T = t;
		}
	}

	/// <summary>
	/// Needs at least one orb; the most recently added orb is removed, and the rest are renumbered
	/// against the new total.
	/// </summary>
	public void RemoveEnergy()
	{
		energy--;


		myOrbs[myOrbs.Count - 1].Destroy();
		myOrbs.RemoveAt(myOrbs.Count - 1);

		for (int i = 0; i < energy; i++)
			myOrbs[i].ChangeNumbers(i, energy);
	}

	public void MoveTo(Vector3 pos, float tMod)
	{
		targetPos = pos;
		moveDistance = (pos - transform.position);
		moving = true;
		timeMod = tMod;
	}

	public void Die()
	{
		dying = true;
		anim.SetBool("Dying", true);
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	private void StopMoving()
	{
		moving = false;
	}
}
