// Cognate's scenes, built in code as Unity's scene files would hold them: each holds the objects, components and
// public field values that its scene script reads, wired as the script's indexing expects. Art is blank.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Register hands Engine one builder per scene name. Each builder makes its scene through the
/// helpers below, which return the GameObject, so component additions nest around one object.
/// </summary>
public static class Scenes
{
	const Collider_Button.TargetType Scene = Collider_Button.TargetType.Scene;
	const Collider_Button.TargetType Function = Collider_Button.TargetType.Function;
	/// <summary>
	/// One 64x64 texture, shared by every Picture that is given no texture.
	/// </summary>
	static readonly Texture2D blank = new Texture2D(64, 64) { name = "blank" };

	public static void Register()
	{
		Engine.RegisterScene("Loading", Loading);
		Engine.RegisterScene("MiniLoading", () => Add<Scene_MiniLoading>(Obj("MiniLoading")));
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("ModeSelect", ModeSelect);
		// Runs for i = 0 through 6 inclusive, registering seven scenes: Cutscene0 to Cutscene6.
		for (int i = 0; i <= 6; i++)
		{
			// A copy for each pass. Otherwise every lambda would capture the one loop variable i,
			// and any lambda run after the loop would build Cutscene(7).
			int n = i;
			Engine.RegisterScene("Cutscene" + n, () => Cutscene(n));
		}
		Engine.RegisterScene("LevelSelect", LevelSelect);
		Engine.RegisterScene("Puzzle", Puzzle);
		Engine.RegisterScene("Gallery", Gallery);
		Engine.RegisterScene("Smash", Smash);
	}

	/// <summary>
	/// Parent is set before localPosition, so x and y are local to parent (or world ones when
	/// parent is null), and z is always 0.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	/// <summary>
	/// Returns the GameObject, not the component, so Add&lt;A&gt;(Add&lt;B&gt;(go)) adds B and then
	/// A to the same object. The set callback runs at once, before any outer call adds more.
	/// </summary>
	static GameObject Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null)
			set(c);
		return go;
	}

	static Sprite SpriteOf(Texture2D t) { return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(.5f, .5f)); }
	static Texture2D Planet(int world) { return Resources.Load<Texture2D>("Planet0" + world); }

	/// <summary>
	/// The sprite spans the whole texture with its pivot at the centre. A null texture falls back
	/// to blank.
	/// </summary>
	static GameObject Picture(string name, float x = 0, float y = 0, GameObject parent = null, Texture2D texture = null)
	{
		return Add<SpriteRenderer>(Obj(name, x, y, parent), r => r.sprite = SpriteOf(texture ?? blank));
	}

	static GameObject Animated(string name, float x = 0, float y = 0, GameObject parent = null)
	{
		return Add<Animator>(Picture(name, x, y, parent));
	}

	static GameObject Text(string name, string text, float x = 0, float y = 0, GameObject parent = null, string font = "FiraSans-Medium")
	{
		return Add<TextMesh>(Obj(name, x, y, parent), t => { t.text = text; t.font = Resources.Load<Font>(font); });
	}

	static GameObject LangText(string name, string key, float x = 0, float y = 0, GameObject parent = null)
	{
		return Add<TextMesh_StringFromLanguage>(Text(name, "", x, y, parent), l => l.key = key);
	}

	/// <summary>
	/// Puts a BoxCollider2D, an Animator and a Collider_Button on go itself. Every Scene target in
	/// this file is a name given to RegisterScene, such as Intro or LevelSelect. Function targets
	/// are method names such as Undo. onEnter and onExit stay null when omitted.
	/// </summary>
	static GameObject Button(GameObject go, string target, Collider_Button.TargetType type, string onEnter = null, string onExit = null)
	{
		Add<BoxCollider2D>(go);
		Add<Animator>(go);
		return Add<Collider_Button>(go, b => { b.Target = target; b.targetType = type; b.OnEnterFunction = onEnter; b.OnExitFunction = onExit; });
	}

	static GameObject Prefab(GameObject go) { return Engine.MakePrefab(go); }

	static GameObject Orb(string name)
	{
		return Prefab(Add<OrbitOrb>(Picture(name), o => { o.Distance = 0.4f; o.Velocity = 2; }));
	}

	/// <summary>Three buttons of the phone builds, which the scene scripts remove on this platform.</summary>
	static GameObject[] PhoneButtons() { return new[] { Obj("Rate"), Obj("More Games"), Obj("Exit") }; }

	/// <summary>
	/// Each call also creates its own AudioListener object with AudioListener_VolumeControl. The
	/// three buttons share row y at x 3.2, 3.8 and 4.3.
	/// </summary>
	static GameObject[] VolumeButtons(float y)
	{
		Add<AudioListener_VolumeControl>(Obj("AudioListener"));
		return new[] {
			Button(LangText("Mute", "mute", 3.2f, y), "Mute", Function),
			Button(Text("VolumeUp", "+", 3.8f, y), "VolumeUp", Function),
			Button(Text("VolumeDown", "-", 4.3f, y), "VolumeDown", Function) };
	}

	static void Loading()
	{
		// Scene_Loading lives on the Percent text. Planet is listed with 6 frames and Spirit with
		// 2. Title sets no frames and keeps the field's default.
		Add<Scene_Loading>(Text("Percent", "0%", 0, -0.5f), s => s.texturesToLoad = new[] {
			new TexturesToLoad { name = "Planet", frames = 6 }, new TexturesToLoad { name = "Spirit", frames = 2 }, new TexturesToLoad { name = "Title" } });
		Add<Sprite_ProgressBar>(Picture("ProgressBar", 0, -1), p => { p.MyProgressMode = Sprite_ProgressBar.ProgressMode.Percent; p.MyPivotArea = Sprite_ProgressBar.PivotArea.Left; });
		Add<temp>(Text("Loaded", "", 0, -1.5f));
	}

	static void Intro()
	{
		GameObject[] saves = new GameObject[3], deletes = new GameObject[3];
		// Slot i sits at x = -3 + 3i, giving -3, 0 and 3.
		for (int i = 0; i < 3; i++)
		{
			// Names are 1-based while the arrays are 0-based. For example, saves[0] is Save1,
			// targeting SetSave1 and entered through ActivateSave1.
			int n = i + 1;
			saves[i] = Add<SaveSelect>(Button(Picture("Save" + n, -3 + 3 * i, 0.6f), "SetSave" + n, Function, "ActivateSave" + n));
			// These are children of the slot, so y 0.3 and -0.3 are offsets from its 0.6, placing
			// the texts at world y 0.9 and 0.3.
			Add<Animator>(Text("Level Percent", "", 0, 0.3f, saves[i]));
			Add<Animator>(Text("Perfect Percent", "", 0, -0.3f, saves[i]));
			// Delete buttons set Mode to 1 on enter and 0 on leave. They go to DeleteButtons and
			// LanguageStrings, not Buttons.
			deletes[i] = Add<ColliderAnimator_SetValuesOnEnterLeave>(Button(LangText("Delete" + n, "intro_delete", -3 + 3 * i, -0.6f), "Delete" + n, Function),
				c => { c.VarName = "Mode"; c.EnterValue = 1; c.LeaveValue = 0; });
		}
		GameObject[] languages = {
			Button(Text("English", "English", -2.5f, -1.8f), "SetLanguageEnglish", Function),
			Button(Text("Japanese", "日本語", 0, -1.8f, null, "GL-AntiquePlus"), "SetLanguageJapanese", Function),
			Button(Text("Spanish", "Español", 2.5f, -1.8f), "SetLanguageSpanish", Function) };
		GameObject title = LangText("Title", "intro_choose", 0, 2.2f);

		GameObject screen = Obj("DeleteScreen");
		LangText("Question", "delete_sure", 0, 1, screen);
		GameObject yes = Button(LangText("Yes", "delete_yes", -1, 0, screen), "DeleteYes", Function, "StartYesParticles", "StopYesParticles");
		GameObject no = Button(LangText("No", "delete_no", 1, 0, screen), "DeleteNo", Function, "StartNoParticles", "StopNoParticles");
		GameObject yesParticles = Add<ParticleSystem>(Obj("YesParticles", -1, 0, screen));
		GameObject noParticles = Add<ParticleSystem>(Obj("NoParticles", 1, 0, screen));
		Add<SubScreen_Delete>(screen, s => { s.Buttons = new[] { yes, no }; s.YesParticles = yesParticles; s.NoParticles = noParticles; });
		Prefab(screen);

		// Buttons order: phone buttons 0-2, volume 3-5, save slots 6-8, languages 9-11.
		GameObject[] buttons = PhoneButtons().Concat(VolumeButtons(-2.4f)).Concat(saves).Concat(languages).ToArray();
		GameObject cheeky = Animated("CheekySpirit", 4, 2);
		Add<Scene_Intro>(Obj("Intro"), s => {
			s.Buttons = buttons; s.DeleteButtons = deletes; s.SaveSelects = saves; s.DeleteScreen = screen; s.CheekySpirit = cheeky;
			s.LanguageStrings = new[] { title }.Concat(deletes).ToArray(); });
	}

	static void ModeSelect()
	{
		// Normal goes straight to the Cutscene0 scene and starts Active. Hard calls PrepareHard
		// and starts Locked. The spirits below are set the same way.
		GameObject normal = Add<ModeTextAnimate>(Button(LangText("Normal", "mode_normal", -2, -1.5f), "Cutscene0", Scene, "SetNormal"), m => m.Active = true);
		GameObject hard = Add<ModeTextAnimate>(Button(LangText("Hard", "mode_hard", 2, -1.5f), "PrepareHard", Function, "SetHard"), m => m.Locked = true);
		// The component and sprite sit on a child at local (0, 0). The Light parent carries the
		// position, and the scene script gets the child.
		GameObject light = Add<ModeSpiritAnimate>(Picture("LightSpirit", 0, 0, Obj("Light", -2, 0.5f)), m => m.Active = true);
		GameObject dark = Add<ModeSpiritAnimate>(Picture("DarkSpirit", 0, 0, Obj("Dark", 2, 0.5f)), m => m.Locked = true);
		GameObject error = LangText("ErrorText", "blank", 0, -2.3f);
		GameObject hardText = LangText("HardText", "mode_hard_buy", 2, -2);
		Add<Scene_Mode_Select>(Obj("ModeSelect"), s => {
			s.Buttons = new[] { normal, hard }; s.LightSpirit = light; s.DarkSpirit = dark; s.ErrorText = error; s.HardText = hardText; });
	}

	static void Cutscene(int n)
	{
		// Math.Max(n, 1) makes cutscene 0 reuse world 1's planet: n = 0 and n = 1 both load
		// Planet01.
		GameObject planet = Add<Animator>(Picture("Planet", 0, 0.5f, null, Planet(Math.Max(n, 1))));
		// The key depends on n: 0 gives cutscene_0, 6 gives cutscene_6, and 1 to 5 share
		// cutscene_world.
		GameObject story = Add<Animator>(LangText("Story", n == 0 ? "cutscene_0" : n == 6 ? "cutscene_6" : "cutscene_world", 0, -2));
		// Only cutscenes 1 to 5 change world. For n = 5 that is StartWorld 5, TargetWorld 6 and
		// the Planet06 sprite.
		if (n >= 1 && n <= 5)
			Add<AutoChangeWorlds>(planet, a => { a.StartWorld = n; a.TargetWorld = n + 1; a.NextWorld = SpriteOf(Planet(n + 1)); });
		// Only cutscene 0 has demons: three prefabs with Power 1, 2 and 3 at x -1.5, 0 and 1.5,
		// sharing one orb.
		if (n == 0)
		{
			GameObject orb = Orb("DemonOrb");
			GameObject[] demons = Enumerable.Range(1, 3).Select(p =>
				Prefab(Add<CutsceneDemon>(Animated("CutsceneDemon", -3 + 1.5f * p, 1.5f), d => { d.DemonOrb = orb; d.Power = p; }))).ToArray();
			// ClipEvents and CutsceneDemonHelper share DemonSpawner. With no Parameter, SpawnDemon
			// is sent at 1, 1.5 and 2 seconds, counted from the first Update.
			Add<ClipEvents>(Add<CutsceneDemonHelper>(Obj("DemonSpawner"), h => h.Demons = demons), e => { e.Method = "SpawnDemon"; e.Times = new[] { 1f, 1.5f, 2f }; });
		}
		// Drives the planet and story Animators through the variable Scene, with two MaxTimes of 3
		// seconds, and names LevelSelect as its target scene.
		Add<Animator_Master>(Obj("Cutscene"), m => {
			m.VarName = "Scene"; m.MaxTimes = new[] { 3f, 3f }; m.TargetScene = "LevelSelect"; m.Animators = new[] { planet, story }; });
	}

	static void LevelSelect()
	{
		GameObject card = Animated("LevelScore", 2.5f, -1.6f);
		LangText("Score", "blank", 0, 0.3f, card);
		LangText("Optimum", "blank", 0, -0.3f, card);
		Add<ScoreDisplayer>(card);

		// Worlds sit at x = -3.5 + 1.4(w - 1), from -3.5 to 3.5. They have a collider and an
		// Animator but no Collider_Button, and are not in Buttons.
		GameObject[] worlds = Enumerable.Range(1, 6).Select(w =>
			Add<WorldSelect>(Add<Animator>(Add<BoxCollider2D>(Text("World" + w, w.ToString(), -3.5f + 1.4f * (w - 1), 1.8f))), s => s.WorldNumber = w)).ToArray();
		// Levels sit at x = -3.5 + 1.75(l - 1), from -3.5 to 3.5. Here WorldNumber holds the level
		// number l.
		GameObject[] levels = Enumerable.Range(1, 5).Select(l =>
			Add<WorldSelect>(Button(Text("Level" + l, "", -3.5f + 1.75f * (l - 1), 0.6f), "LaunchLevel" + l, Function, "ShowScore" + l), s => s.WorldNumber = l)).ToArray();
		GameObject back = Button(LangText("Back", "ls_back", -4, 2.4f), "Intro", Scene);
		GameObject gallery = Button(LangText("Gallery", "ls_gallery", -2.5f, 2.4f), "Gallery", Scene);
		GameObject smash = Button(LangText("SmashDemons", "ls_smash", 3.5f, 2.4f), "Smash", Scene);
		// WorldSprites[0] is Planet01, so index w - 1 holds world w's art.
		GameObject art = Add<WorldArtChange>(Picture("WorldArt", -1, -1.2f), a => a.WorldSprites = Enumerable.Range(1, 6).Select(w => SpriteOf(Planet(w))).ToArray());

		Add<Scene_LevelSelect>(Obj("LevelSelect"), s => {
			// Indexes: phone 0-2, levels 3-7, Back 8, Gallery 9, SmashDemons 10, volume 11-13. Add
			// runs this setter at once, so these objects are still made during the build.
			s.Buttons = PhoneButtons().Concat(levels).Concat(new[] { back, gallery, smash }).Concat(VolumeButtons(-2.4f)).ToArray();
			s.Worlds = worlds; s.Levels = levels; s.LevelTexts = levels; s.WorldArt = art; s.LevelScore = card;
			// Medals share the x of their level or world and sit 0.4 below it.
			s.LevelScores = Enumerable.Range(1, 5).Select(l => Animated("Medal" + l, -3.5f + 1.75f * (l - 1), 0.2f)).ToArray();
			s.WorldScores = Enumerable.Range(1, 6).Select(w => Animated("WorldMedal" + w, -3.5f + 1.4f * (w - 1), 1.4f)).ToArray();
			s.WorldLock = Prefab(Picture("WorldLock"));
			s.LevelLock = Prefab(Picture("LevelLock"));
			s.BackButton = back; s.GalleryButton = gallery; s.SmashDemonObj = smash;
			s.Spirits = new[] { Picture("LightSpirit", -3, -1.5f), Picture("DarkSpirit", -2, -1.5f) };
			s.GreatSpirit = Picture("GreatSpirit", -2.5f, -1.5f);
			s.NewGalleryArt = Picture("NewGalleryArt", -2.5f, 2.1f); });
	}

	/// <summary>
	/// The constraint admits LightMovement and types derived from it, such as DarkMovement. Both
	/// spirits share the orb and gain passed in. Sparkles is added before Prefab is called.
	/// </summary>
	static GameObject Spirit<T>(string name, GameObject orb, GameObject gain) where T : LightMovement
	{
		GameObject spirit = Add<T>(Animated(name), m => { m.moveTime = 0.2f; m.SpiritOrb = orb; m.EnergyGainAnim = gain; });
		Add<ParticleSystem>(Obj("Sparkles", 0, 0, spirit));
		return Prefab(spirit);
	}

	static void Puzzle()
	{
		GameObject orb = Orb("SpiritOrb");
		GameObject gain = Prefab(Add<Transform_KillAfterTime>(Picture("EnergyGain"), k => k.seconds = 0.5f));
		GameObject demon = Add<Demon>(Add<TileItem>(Picture("Demon"), t => t.myType = TileItem.TileType.Demon), d => d.DemonOrb = Orb("DemonOrb"));
		// Picture adds no Animator, so one is added before ClipEvents, which reads the Dying bool
		// from it. RemoveDemon is sent once, after Dying has been true for 0.5 seconds.
		Add<ClipEvents>(Add<Animator>(demon), e => { e.Parameter = "Dying"; e.Method = "RemoveDemon"; e.Times = new[] { 0.5f }; });
		GameObject free = Add<TileItem>(Picture("FreeEnergy"), t => t.myType = TileItem.TileType.FreeEnergy);
		Add<OrbParticles>(Add<Animator>(Add<ParticleSystem>(free)), o => o.particleCount = 60);
		GameObject voidTile = Add<TileItem>(Picture("Void"), t => t.myType = TileItem.TileType.Void);
		Add<VoidLightning>(Add<Animator>(voidTile), v => { v.MinTime = 1; v.MaxTime = 3; });

		// Seven bare objects, with no components, filling Buttons slots 1-4 and 8-10.
		GameObject[] web = Enumerable.Range(1, 7).Select(i => Obj("Web" + i)).ToArray();
		// Resulting indexes: Back 0, Reset 5, Undo 6, Skip 7, Up 11, Down 12, Left 13, Right 14,
		// volume 15-17 on the row at y 2.4.
		GameObject[] buttons = new[] {
			Button(LangText("Back", "ls_back", -4, 2.4f), "LevelSelect", Scene), web[0], web[1], web[2], web[3],
			Button(LangText("Reset", "puzzle_reset", -4, 1.6f), "ResetLevel", Function),
			Button(LangText("Undo", "puzzle_undo", -4, 1.0f), "Undo", Function),
			Button(LangText("Skip", "puzzle_skip", -4, 0.4f), "Skip", Function), web[4], web[5], web[6],
			Button(Text("Up", "^", -3.6f, -1.2f), "AddQueueUp", Function),
			Button(Text("Down", "v", -3.6f, -2.2f), "AddQueueDown", Function),
			Button(Text("Left", "<", -4.1f, -1.7f), "AddQueueLeft", Function),
			Button(Text("Right", ">", -3.1f, -1.7f), "AddQueueRight", Function) }.Concat(VolumeButtons(2.4f)).ToArray();

		Add<Scene_Puzzle>(Add<AudioSource>(Obj("Puzzle")), s => {
			s.dot_prefab = Prefab(Add<ScaleToScene>(Picture("Dot")));
			s.deathTrap_prefab = Prefab(Add<ScaleToScene>(Picture("DeathTrap")));
			s.light_prefab = Spirit<LightMovement>("LightSpirit", orb, gain);
			s.dark_prefab = Spirit<DarkMovement>("DarkSpirit", orb, gain);
			// demon, free and voidTile were built as ordinary objects above and only reach Prefab
			// here.
			s.demon_prefab = Prefab(demon); s.free_prefab = Prefab(free); s.void_prefab = Prefab(voidTile);
			s.LevelName = Text("LevelName", "", 0, 2.4f);
			s.CurrScore = Text("CurrScore", "", 3.6f, 1.2f);
			s.TargetScore = Text("TargetScore", "", 3.6f, 0.6f);
			s.SkipTimerText = Text("SkipTimerText", "", -3.2f, 0.4f);
			s.SkipLevelText = Animated("SkipLevelText", -4, 0.4f);
			s.SkipTimerLock = Picture("SkipTimerLock", -3.2f, 0.4f);
			s.Tutorials = new[] { Prefab(LangText("Tutorial", "tutorial_move", 1, -2.3f)), Prefab(LangText("Tutorial", "tutorial_energy", 1, -2.3f)) };
			s.Buttons = buttons;
			s.AudDemonDeath = new AudioClip { name = "DemonDeath" }; s.AudLightDeath = new AudioClip { name = "LightDeath" };
			s.AudDarkDeath = new AudioClip { name = "DarkDeath" }; s.AudFreeDeath = new AudioClip { name = "FreeDeath" };
			s.AudMove = new AudioClip { name = "Move" }; s.AudMoveVoid = new AudioClip { name = "MoveVoid" };
			s.AudVoidCrackle = new AudioClip { name = "VoidCrackle" }; });
	}

	static void Gallery()
	{
		GameObject names = Obj("Names", -3, 1.2f);
		GameObject nameTemplate = Add<GalleryNameController>(Text("GalleryArtName", ""));
		Picture("NewArt", -1, 0, nameTemplate);
		// LockBarTop sits over LockBarBottom at (1.5, -1.5), in Percent mode with a left pivot,
		// like Loading's bar.
		GameObject bar = Add<Sprite_ProgressBar>(Picture("LockBarTop", 1.5f, -1.5f), p => { p.MyProgressMode = Sprite_ProgressBar.ProgressMode.Percent; p.MyPivotArea = Sprite_ProgressBar.PivotArea.Left; });
		Add<Scene_Gallery>(Obj("Gallery"), g => {
			g.textFolder = names;
			g.images = Enumerable.Range(0, 8).Select(i => Picture("Picture" + i, 1.5f, 0.3f)).ToArray();
			g.Message = Text("Message", "", 1.5f, -2);
			g.Buttons = new[] {
				Button(LangText("Back", "ls_back", -4, 2.4f), "LevelSelect", Scene),
				Button(Text("Up", "^", -4, 1.5f), "MoveUp", Function),
				Button(Text("Down", "v", -4, -1.5f), "MoveDown", Function) };
			g.GalleryArtName = Prefab(nameTemplate);
			g.LockBack = Picture("LockBack", 1.5f, 0.3f);
			g.LockStar = Picture("LockStar", 1.5f, 0.3f);
			g.LockDemon = Picture("LockDemon", 1.5f, 0.3f);
			g.LockCheck = Picture("LockCheck", 1.5f, 0.3f);
			g.LockText = Text("LockText", "", 1.5f, -1);
			g.LockBarBottom = Picture("LockBarBottom", 1.5f, -1.5f);
			g.LockBarTop = bar; });
	}

	static GameObject HighScoreText(string name, float x, float y, GameObject parent = null)
	{
		return Add<HighScore>(Add<Animator>(Text(name, "", x, y, parent)));
	}

	static void Smash()
	{
		Add<Camera>(Obj("Main Camera"));
		GameObject demon = Picture("SmashDemon");
		Add<SmashDemon>(demon, d => { d.DemonOrb = Orb("DemonOrb"); d.Power = new SD_Power {
			min4Odds = 0, max4Odds = 0.3f, min4Spawn = 5, max4Spawn = 40, min2Odds = 0.1f, max2Odds = 0.5f, min2Spawn = 0, max2Spawn = 30 }; });
		Add<Transform_MoveFromPointToPoint>(demon, m => {
			m.Origin = new Vector2(5.4f, 3.3f); m.Range = new Vector2(4.2f, 2.2f); m.UnitsPerSecMin = 1.5f; m.UnitsPerSecMax = 2.5f; m.SpawnSpeedMod = 30;
			m.Direction = new SD_Direction { minOdds = 0.2f, maxOdds = 0.5f, minSpawn = 0, maxSpawn = 30 };
			m.Pathing = new SD_Pathing { minOdds = 0, maxOdds = 0.5f, minSpawn = 10, maxSpawn = 40 }; });
		Add<Transform_RandomizeScale>(demon, r => { r.MinScale = 0.8f; r.MaxScale = 1.2f; });
		// The Animator goes on before ClipEvents, which reads Dying from it, as for Puzzle's
		// demon.
		Add<CircleCollider2D>(Add<Animator>(demon));
		Add<ClipEvents>(demon, e => { e.Parameter = "Dying"; e.Method = "RemoveDemon"; e.Times = new[] { 0.5f }; });

		GameObject bomb = Add<EnergyBomb>(Add<CircleCollider2D>(Picture("EnergyBomb")), b => b.FreeEnergyBombBase = Prefab(Picture("FreeEnergyBombBase")));
		GameObject again = Add<HighScore>(Button(LangText("Again", "smash_again", -1.5f, -2.2f), "StartNewGame", Function));
		GameObject quit = Add<HighScore>(Button(LangText("Quit", "smash_quit", 1.5f, -2.2f), "LevelSelect", Scene));
		GameObject holder = Obj("LightSpiritHolder");
		Add<Screen_Smashing>(Add<AudioSource>(Obj("Smash")), s => {
			s.Buttons = new[] { again, quit }; s.AgainButton = again; s.QuitButton = quit;
			s.DemonFolder = Obj("Demons"); s.smashDemon = Prefab(demon); s.EnergyBombPrefab = Prefab(bomb);
			s.MinSpawnTime = 1.5f; s.MaxSpawnTime = 2.5f; s.SpawnTimeMultiplier = 0.02f;
			s.ScoreObject = Text("Score", "0", -4, 2.4f);
			s.SpawnCountObj = Text("Spawns", "0", 4, 2.4f);
			s.Life1 = Animated("Life1", -1, 2.4f); s.Life2 = Animated("Life2", 0, 2.4f); s.Life3 = Animated("Life3", 1, 2.4f);
			s.LoseShadow = Animated("LoseShadow"); s.BombFlash = Animated("BombFlash");
			// Ten rows at y = 3.5 - 0.7i: High1 at 2.8 down to High10 at -3.5.
			s.HighScores = Enumerable.Range(1, 10).Select(i => HighScoreText("High" + i, 0, 3.5f - 0.7f * i)).ToArray();
			s.FinalHighScore = HighScoreText("FinalHighScore", -3, 0);
			s.LightSpirit = Add<HighScore>(Animated("LightSpirit", -1, 0, holder));
			s.DarkSpirit = Add<HighScore>(Animated("DarkSpirit", 1, 0, holder));
			s.LightSpiritHolder = holder;
			s.PointsToUnlockArt = HighScoreText("PointsToUnlockArt", 3, 0.5f);
			s.UnlockedArt = HighScoreText("UnlockedArt", 3, 0);
			s.NewHighScore = HighScoreText("NewHighScore", -3, 1);
			s.AudLightDeath = new AudioClip { name = "LightDeath" }; s.AudDemonDeath = new AudioClip { name = "DemonDeath" };
			s.AudDarkDeath = new AudioClip { name = "DarkDeath" }; s.AudFreeDeath = new AudioClip { name = "FreeDeath" };
			s.AudMoveVoid = new AudioClip { name = "MoveVoid" }; });
	}
}

/// <summary>Stands in for the events of Unity's animation clips, which the stand-in's Animator does not play: once its
/// Animator's bool Parameter is true (or from the start, with none), it sends Method to its object at each of Times.</summary>
public class ClipEvents : MonoBehaviour
{
	/// <summary>
	/// Null or empty means no gate: the clock runs from the first Update.
	/// </summary>
	public string Parameter;
	public string Method;
	/// <summary>
	/// Seconds on the gated clock, checked in order. The loop stops at the first entry not yet
	/// reached, so a smaller entry placed later fires only together with it.
	/// </summary>
	public float[] Times;
	/// <summary>
	/// Grows only while the gate is open, so frames with the bool false add nothing.
	/// </summary>
	float clock;
	/// <summary>
	/// Index of the first entry not yet sent. It is never reset, so each entry fires at most once
	/// for this component.
	/// </summary>
	int next;

	void Update()
	{
		// With a Parameter, GetComponent<Animator>() runs every frame, so the object must carry an
		// Animator.
		if (!string.IsNullOrEmpty(Parameter) && !GetComponent<Animator>().GetBool(Parameter))
			return;
		clock += Time.deltaTime;
		// A while rather than an if, because one long frame can pass several entries. With Times
		// {1, 1.5, 2} and the clock moving from 0.9 to 2.1, all three messages go out that frame.
		while (next < Times.Length && clock >= Times[next])
		{
			next++;
			Engine.SendMessage(gameObject, Method);
		}
	}
}
