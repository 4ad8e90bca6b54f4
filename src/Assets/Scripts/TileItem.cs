using UnityEngine;

//A demon, free energy or void on the board
public class TileItem : MonoBehaviour
{
	public enum TileType {Demon, FreeEnergy, Void};
	public TileType myType;
	public int Power;

	private bool dying;
	public bool Dying
	{
		get {return dying;}
	}

	public void Die()
	{
		dying = true;
	}

	public void DestroyThis()
	{
		Demon demon = GetComponent<Demon>();
		if (demon != null)
		{
			demon.DestroyOrbs();
		}
		Destroy(gameObject);
	}

	public void SetPosition(Vector3 pos)
	{
		transform.position = pos;
	}

	//The tile's token in the level file
	public override string ToString()
	{
		switch (myType)
		{
		case TileType.Demon:
			return "E" + Power;
		case TileType.FreeEnergy:
			return "F";
		default:
			return "V";
		}
	}
}
