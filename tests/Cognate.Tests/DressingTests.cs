/*
 * Builds a fresh scene for each case through Stage, adds single behaviours with Make, then steps
 * frames through Run. It checks what those behaviours did to renderers, colours, transforms,
 * spawned objects, animators, particles and a dialog. Objects added after Stage returns belong to
 * the loaded scene, so later frames update them too.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The behaviours a scene places or an animation event calls, each on an object of the test's own stage.</summary>
public class DressingTests : Play
{
	/// <summary>
	/// Registers a scene named "Stage" whose builder stores its result in the captured local, then
	/// loads it. The caller gets whatever the builder returned during that load.
	/// </summary>
	static GameObject Stage(Func<GameObject> build)
	{
		GameObject made = null;
		Engine.RegisterScene("Stage", () => made = build());
		Engine.LoadScene("Stage");
		return made;
	}

	/// <summary>
	/// The optional setter runs right after AddComponent, before any frame, so fields are set
	/// before the behaviour first updates.
	/// </summary>
	static GameObject Make<T>(string name, Action<T> set = null) where T : Component
	{
		GameObject go = new GameObject(name);
		T c = go.AddComponent<T>();
		if (set != null)
			set(c);
		return go;
	}

	[Fact]
	public void SortingLayersAreSet()
	{
		GameObject box = null, particles = null, text = null;
		Stage(() => {
			box = Make<SpriteRenderer>("Box");
			box.AddComponent<BoxCollider2D>();
			box.AddComponent<BoxCollider2D_SetLayer>().Layer = "UI";
			particles = Make<ParticleSystem>("Particles");
			particles.AddComponent<ParticleSystem_Layer>().Layer = "FX";
			text = Make<TextMesh>("Text");
			text.AddComponent<Text_SetLayer>().Layer = "Words";
			return text;
		});
		// One frame lets the layer behaviours apply their settings. Sorting order 2 is expected on
		// the box and the text, but only the layer is checked on the particles.
		Run("frames 1");
		Assert.Equal("UI", box.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(2, box.GetComponent<Renderer>().sortingOrder);
		Assert.Equal("FX", particles.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal("Words", text.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(2, text.GetComponent<Renderer>().sortingOrder);
	}

	[Fact]
	public void ColoursAndTextsAreSet()
	{
		GameObject sprite = Stage(() => Make<SpriteRenderer>("Sprite"));
		sprite.AddComponent<Sprite_SetSolidColor>().Solid = new Color(1, 0, 0);
		// With KeepResetting on, the solid colour is applied again each frame: the white set below
		// turns back to red after one frame.
		sprite.GetComponent<Sprite_SetSolidColor>().KeepResetting = true;
		GameObject text = Make<TextMesh>("Text", t => t.color = new Color(0.2f, 0.4f, 0.6f));
		text.AddComponent<TextMesh_SetNewLineText>().text = "one\ntwo";
		text.AddComponent<TextMesh_ColorHandling>();
		Run("frames 1");
		Assert.Equal("GUI/Text Shader", sprite.GetComponent<SpriteRenderer>().material.shader.name);
		sprite.GetComponent<SpriteRenderer>().color = Color.white;
		Run("frames 1");
		Assert.Equal(new Color(1, 0, 0).ToString(), sprite.GetComponent<SpriteRenderer>().color.ToString());
		Assert.Equal("one\ntwo", text.GetComponent<TextMesh>().text);
		// After setting its text, TextMesh_SetNewLineText is expected to remove itself.
		Assert.Null(text.GetComponent<TextMesh_SetNewLineText>());
		text.GetComponent<TextMesh_ColorHandling>().SetAlpha(0.5f);
		// SetAlpha changes only alpha; the RGB set at construction stays.
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.5f).ToString(), text.GetComponent<TextMesh>().color.ToString());
		text.GetComponent<TextMesh_ColorHandling>().SetAlphaZero();
		Assert.Equal(0f, text.GetComponent<TextMesh>().color.a);
	}

	[Fact]
	public void TransformsMoveRoundTheirParentAreSetAndScaled()
	{
		GameObject parent = null, demon = Stage(() => {
			parent = new GameObject("Parent");
			parent.transform.position = new Vector3(1, 1);
			// The child starts at (2,1), one unit right of the parent at (1,1). At 90 degrees per
			// second, one second takes it a quarter turn to (1,2), straight above the parent.
			GameObject child = Make<CirclingDemon>("Circling", c => c.Speed = 90);
			child.transform.parent = parent.transform;
			child.transform.position = new Vector3(2, 1);
			child.AddComponent<Transform_ExtraTools>();
			return child;
		});
		Run("wait 1");
		Assert.Equal(new Vector3(1, 2), demon.transform.position);
		demon.GetComponent<Transform_ExtraTools>().SetPosition(3, 4, 5);
		demon.GetComponent<Transform_ExtraTools>().SetPosX(-1);
		demon.GetComponent<Transform_ExtraTools>().SetPosY(-2);
		// Each single-axis setter keeps the other coordinates, so z stays 5.
		Assert.Equal(new Vector3(-1, -2, 5), demon.transform.position);
		// The instantiated copy's scale must fall between MinScale and MaxScale, with y equal to
		// x.
		GameObject scaled = (GameObject)UnityEngine.Object.Instantiate(Make<Transform_RandomizeScale>("Scaled", r => { r.MinScale = 2; r.MaxScale = 3; }));
		Assert.InRange(scaled.transform.localScale.x, 2, 3);
		Assert.Equal(scaled.transform.localScale.x, scaled.transform.localScale.y);
		Scene_Puzzle.Scale = 0.5f;
		Assert.Equal(new Vector3(0.5f, 0.5f), ((GameObject)UnityEngine.Object.Instantiate(Make<ScaleToScene>("Dot"))).transform.localScale);
	}

	[Fact]
	public void SpawningTimingAndAnimationValues()
	{
		GameObject hidden = null, spawner = Stage(() => {
			GameObject spark = Engine.MakePrefab(new GameObject("Spark"));
			// The spawner sits at (3,0), with spawns every 0.1 to 0.2 s within radius 2. Over one
			// second that is 5 to 10 sparks; the check allows 4 to 10.
			GameObject s = Make<Transform_SpawnInCircle>("Spawner", c => { c.spawn = spark; c.Radius = 2; c.MinTime = 0.1f; c.MaxTime = 0.2f; });
			s.transform.position = new Vector3(3, 0);
			hidden = Make<TextMesh_ColorHandling>("Hidden");
			hidden.AddComponent<TextMesh>();
			hidden.SetActive(false);
			Make<ActivateGameObject>("Activator", a => a.objectToActivate = hidden);
			Make<Transform_KillAfterTime>("Short", k => k.seconds = 0.5f);
			Make<Animator>("Random").AddComponent<Animator_RandomStart>().animName = "Idle";
			Make<Animator>("Void").AddComponent<VoidLightning>().MaxTime = 0.05f;
			return s;
		});
		Run("wait 1");
		Assert.InRange(Count("Spark(Clone)"), 4, 10);
		foreach (GameObject spark in Engine.SceneObjects)
			if (spark.name == "Spark(Clone)")
				Assert.InRange(Vector3.Distance(spark.transform.position, spawner.transform.position), 0, 2);
		// After 1.4 s in all, the object killed after 0.5 s must be gone.
		Run("wait 0.4");
		Assert.Equal(0, Count("Short"));
		Find("Activator").GetComponent<ActivateGameObject>().ActivateObject();
		Assert.True(hidden.activeInHierarchy);
		hidden.GetComponent<TextMesh_ColorHandling>().SetAlphaZero();
		Assert.Equal(0f, hidden.GetComponent<TextMesh>().color.a);
		Assert.Equal("Idle", Anim("Random").PlayedState);
		Assert.InRange(Anim("Random").PlayedTime, 0, 1);
		Animator lightning = Anim("Void");
		int seen = 0;
		for (int i = 0; i < 10; i++)
		{
			Run("frames 1");
			// Each Lightning value seen sets bit value+1, so -1 maps to bit 0 and 2 maps to 0x08.
			// No bit above 0x3F means values stay within -1 to 4. Some bit in 0x3C means a value
			// from 1 to 4 appeared.
			seen |= 1 << (lightning.GetInteger("Lightning") + 1);
		}
		Assert.Equal(0, seen & ~0x3F);
		Assert.NotEqual(0, seen & 0x3C);
		Assert.NotEqual(0f, Find("Void").transform.angle);
	}

	[Fact]
	public void OrbsOrbitAndEaseWhenTheirCountChangesAndEnergyDies()
	{
		GameObject free = null, orb = Stage(() => {
			free = Make<TileItem>("Free", t => t.myType = TileItem.TileType.FreeEnergy);
			free.AddComponent<ParticleSystem>();
			free.AddComponent<Animator>();
			free.AddComponent<OrbParticles>().particleCount = 5;
			return Make<OrbitOrb>("Orb", o => { o.Distance = 1; o.SpeedMod = 4; });
		});
		OrbitOrb oo = orb.GetComponent<OrbitOrb>();
		// Orb 0 of 2 at distance 1 from (1,1) is expected at (1,2) after one frame.
		oo.Init(0, 2);
		oo.SetOrbitCenter(1, 1);
		Run("frames 1");
		Assert.Equal(new Vector3(1, 2), orb.transform.position);
		// Becoming orb 1 of 2 moves it towards the opposite point (1,0). After one frame it is
		// only partway, right of the centre line and below the top.
		oo.ChangeNumbers(1, 2);
		Run("frames 1");
		Assert.True(orb.transform.position.x > 1 && orb.transform.position.y < 2);
		Run("wait 1");
		Assert.Equal(new Vector3(1, 0), orb.transform.position);

		ParticleSystem.Particle[] set = new ParticleSystem.Particle[5];
		free.GetComponent<ParticleSystem>().SetParticles(set, 5);
		Run("frames 1");
		ParticleSystem.Particle[] got = new ParticleSystem.Particle[5];
		Assert.Equal(5, free.GetComponent<ParticleSystem>().GetParticles(got));
		// Five default particles are set. After a frame, each is expected to have lifetime 10, and
		// at least one is expected to have moved off the origin.
		Assert.All(got, p => Assert.Equal(10f, p.lifetime));
		Assert.Contains(got, p => p.position != Vector3.zero);
		free.GetComponent<TileItem>().Die();
		Run("frames 1");
		Assert.Equal("Free Death", Anim("Free").PlayedState);
		Run("wait 0.6");
		Assert.Equal(0, Count("Free"));
	}

	[Fact]
	public void TheErrorDialogsOkRemovesItAndRaisesTerminated()
	{
		GameObject go = Stage(() => new GameObject("Dialog"));
		ErrorMessageDialog dialog = go.AddComponent<ErrorMessageDialog>();
		dialog.message = "The store is closed";
		int terminated = 0;
		dialog.Terminated += (sender, e) => terminated++;
		Run("frames 1");
		Assert.Contains("The store is closed", GUI.Boxes);
		Assert.Equal(0, terminated);
		// The OK press is handled in the following frames. Terminated must then fire exactly once,
		// and the component must be gone.
		GUI.Click("OK");
		Run("frames 2");
		Assert.Equal(1, terminated);
		Assert.Null(go.GetComponent<ErrorMessageDialog>());
	}
}
