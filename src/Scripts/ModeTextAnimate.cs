/*
 * Uses the same fade and eased timing as the sprite animator, applied to a TextMesh color, but the
 * sine pulses the uniform x and y scale instead of the position.
 */
using UnityEngine;

//Text Animation + Color
public class ModeTextAnimate : MonoBehaviour 
{
	public float MoveSize = 0.2f;
	public float ChangeSpeed = 0.5f;
	private float MoveSpeed;
	private Vector3 scale = Vector3.zero;
	private Color color;
	private TextMesh text;
	private float timer = 0;
	public float MinFade = 0.25f;
	public float MinLockFade = 0.1f;
	public bool Active;
	public bool Locked;
	private float timeMod;

	// Use this for initialization
	void Start () {
		text = GetComponent<TextMesh>();
		color = text.color;
		// The z scale keeps the value read here, because only x and y are rewritten each frame.
		scale = transform.localScale;
		if (Active)
		{
			timeMod = 1;
		}
		else
		{
			color.a = MinFade;

			if (Locked)
				color.a = MinLockFade;
			text.color = color;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Active)
		{
			if (text.color.a < 1)
			{
				// With the default MinFade 0.25 and ChangeSpeed 0.5, alpha climbs 1.5 per second,
				// so going from 0.25 to 1 takes 0.5 s.
				color.a = Mathf.Clamp(color.a + Time.deltaTime * (1f - MinFade) / ChangeSpeed, MinFade, 1f);
				text.color = color;
			}

			if (timeMod < 1)
			{
				timeMod = Mathf.Clamp(timeMod + Time.deltaTime / ChangeSpeed, 0, 1);
			}
		}
		else
		{
			if (text.color.a > MinFade)
			{
				color.a = Mathf.Clamp(color.a - Time.deltaTime * (1f - MinFade) / ChangeSpeed, MinFade, 1f);
				text.color = color;
			}

			if (!Locked)
			{
				if (text.color.a < MinFade)
				{
					color.a = Mathf.Clamp(color.a + Time.deltaTime * (1f - MinFade) / ChangeSpeed, MinFade, 1f);
					text.color = color;
				}
			}

			if (timeMod > 0)
			{
				timeMod = Mathf.Clamp(timeMod - Time.deltaTime / ChangeSpeed, 0, 1);
			}
		}

		timer += Time.deltaTime * timeMod;
		// Scale swings around 1 by MoveSize; with 0.2 it runs from 0.8 to 1.2, with a period of 2π
		// seconds while timeMod is 1.
		scale.y = 1 + Mathf.Sin(timer) * MoveSize;
		scale.x = scale.y;
		transform.localScale = scale;
	}


	/// <summary>
	/// Changes only the cached color, so the new alpha appears the next time Update writes color to
	/// the text.
	/// </summary>
	public void Unlock()
	{
		color.a = MinFade;
	}
}
