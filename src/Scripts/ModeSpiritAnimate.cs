/*
 * Fades a sprite between a dim alpha and full opacity as Active toggles, and bobs it up and down
 * in local space. The bob's clock runs at timeMod, which ramps between 0 and 1 over ChangeSpeed
 * seconds, so the motion eases in and out instead of stopping dead.
 */
using UnityEngine;

//Spirit Animation / Index
public class ModeSpiritAnimate : MonoBehaviour 
{
	public float MoveSize = 0.1f;
	public float ChangeSpeed = 1;
	private float MoveSpeed;
	private Vector3 pos = Vector3.zero;
	private Color color;
	private SpriteRenderer sprite;
	private float timer = 0;
	public float MinFade = 0.25f;
	public float MinLockFade = 0.1f;
	public bool Active;
	public bool Locked;
	private float timeMod;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer>();
		color = sprite.color;
		if (Active)
		{
			timeMod = 1;
		}
		else
		{
			color.a = MinFade;

			// A locked, inactive sprite starts at MinLockFade, and Update raises it to MinFade
			// only when Locked is false.
			if (Locked)
				color.a = MinLockFade;
			sprite.color = color;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Active)
		{
			if (sprite.color.a < 1)
			{
				// Alpha moves by (1 - MinFade) / ChangeSpeed per second, so a full fade takes
				// ChangeSpeed seconds; with MinFade 0.25 and ChangeSpeed 1, that is 0.75 per
				// second.
				color.a = Mathf.Clamp(color.a + Time.deltaTime * (1f - MinFade) / ChangeSpeed, MinFade, 1f);
				sprite.color = color;
			}

			if (timeMod < 1)
			{
				timeMod = Mathf.Clamp(timeMod + Time.deltaTime / ChangeSpeed, 0, 1);
			}
		}
		else
		{
			if (sprite.color.a > MinFade)
			{
				color.a = Mathf.Clamp(color.a - Time.deltaTime * (1f - MinFade) / ChangeSpeed, MinFade, 1f);
				sprite.color = color;
			}

			if (!Locked)
			{
				if (sprite.color.a < MinFade)
				{
					color.a = Mathf.Clamp(color.a + Time.deltaTime * (1f - MinFade) / ChangeSpeed, MinFade, 1f);
					sprite.color = color;
				}
			}

			if (timeMod > 0)
			{
				timeMod = Mathf.Clamp(timeMod - Time.deltaTime / ChangeSpeed, 0, 1);
			}
		}

		timer += Time.deltaTime * timeMod;
		// pos keeps x and z at zero, so the sprite sits on its parent's axis and swings between
		// -MoveSize and +MoveSize in y.
		pos.y = Mathf.Sin(timer) * MoveSize;
		transform.localPosition = pos;
	}
}
