/*
 * Spawns one orbiting orb per point of the sibling TileItem's Power, all sharing one random
 * starting phase and centered on the demon's position. Update watches the tile's Dying flag and,
 * the first time it turns true, starts the dying animation and destroys the orbs. StartAsUndo
 * fetches the Animator itself, so if it runs before Start, Start returns early and no orbs are
 * built.
 */
using UnityEngine;
using System.Collections.Generic;

//The Demon that lives on the tile_mommy section of the board
public class Demon : MonoBehaviour {

	public GameObject DemonOrb;
	private List<GameObject> myOrbs = new List<GameObject>();
	private Animator anim;
	private TileItem tile;
	private bool dying;

	void Start () 
	{
		if (anim != null)
			return;

		anim = GetComponent<Animator>();
		BuildDemon();
	}

	private void BuildDemon()
	{
		tile = transform.GetComponent<TileItem>();

		float initT = Random.Range(0f, Mathf.PI * 2);

		for (int i = 0; i < tile.Power; i++)
		{
			GameObject go = (GameObject)Instantiate(DemonOrb);
			OrbitOrb oo = go.GetComponent<OrbitOrb>();
			oo.Init(i, tile.Power);
			oo.T = initT;
			oo.IsDemonOwned = true;
			oo.SetOrbitCenter(transform.position.x, transform.position.y);
			myOrbs.Add(go);
		}
	}

	void Update()
	{
		// tile is only set by BuildDemon, so a demon started through StartAsUndo never reacts
		// here.
		if (tile == null)
			return;

		// The local dying flag makes this run once, even though tile.Dying stays true on later
		// frames.
		if (tile.Dying && !dying)
		{
			dying = true;
			anim.SetBool("Dying", true);
			for (int i = 0; i < myOrbs.Count; i++)
				Destroy(myOrbs[i]);
			myOrbs.Clear();
		}
	}

	private void RemoveDemon()
	{
		Destroy(gameObject);

		for (int i = 0; i < myOrbs.Count; i++)
			Destroy(myOrbs[i]);
	}

	public void DestroyOrbs()
	{
		for (int i = 0; i < myOrbs.Count; i++)
			Destroy(myOrbs[i]);
	}

	private void Rebirth()
	{
		anim.SetBool("Reborn", true);
		BuildDemon();
	}

	public void StartAsUndo()
	{
		anim = GetComponent<Animator>();
		anim.SetBool("Undo", true);
	}
}
