// The start: the level scenes (one per settings record, built from it with the game's own LevelFileParser),
// InGame and InGameFunPark (camera, HUD panels, game states, PrefabManager), built in code with placeholder art.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

public static partial class Scenes
{
	/// <summary>
	/// Reads every record once through LevelFileParser.GetFileSettings and registers one scene per
	/// normal record, named world plus "_" plus numericId, and one per park, named "funpark_" plus
	/// numericId. It also registers the two InGame variants. The index counts normal records across
	/// all worlds, in the order the dictionary yields its worlds and then in list order. Normal
	/// uses that index to pick the level's prop and to treat index 0 as the first level.
	/// </summary>
	static void RegisterLevelScenes()
	{
		Dictionary<string, List<LevelSetting>> worlds;
		List<FunParkLevelSetting> parks;
		LevelFileParser.GetFileSettings(out worlds, out parks);
		int index = 0;
		foreach (List<LevelSetting> levels in worlds.Values)
			foreach (LevelSetting record in levels)
			{
				// The record and its index are copied into locals declared inside the loop, so
				// each scene's lambda keeps its own pair. If the lambda captured index directly,
				// every scene would read its final value, the total count of normal records.
				LevelSetting r = record;
				int i = index++;
				Engine.RegisterScene(r.WorldName + "_" + r.numericId, () => LevelScene.Normal(r, i));
			}
		foreach (FunParkLevelSetting park in parks)
		{
			// Same per-iteration copy as above, so each park scene builds from its own record.
			FunParkLevelSetting p = park;
			Engine.RegisterScene("funpark_" + p.numericId, () => LevelScene.FunPark(p));
		}
		// Both in-game scenes share one builder; the flag picks the fun-park HUD (WinFlowerPark,
		// park win buttons, no Loose or FlowerFound panels).
		Engine.RegisterScene("InGame", () => LevelScene.InGame(false));
		Engine.RegisterScene("InGameFunPark", () => LevelScene.InGame(true));
	}
}

/// <summary>Builders of the level scenes. Lengths are in world units, scaled by the world size (s: 1, 1.5, 2),
/// so every level fits its camera (CameraBounds: orthographic size 30, 45, 60).</summary>
static class LevelScene
{
	/// <summary>
	/// Seven kinds. Normal takes PropKinds[index % 7], so levels 0 to 6 get one kind each and level
	/// 7 starts again at Fan. FunPark takes numericId % 7.
	/// </summary>
	static readonly string[] PropKinds = { "Fan", "Geyser", "Boing", "Snot geyser", "Bridge", "Speed flower", "Pipes" };

	/// <summary>A normal level: Level, camera bounds, ground, spawn points with pebbles, the record's monsters,
	/// its golden tickets and one level prop (a different kind from level to level).</summary>
	public static void Normal(LevelSetting r, int index)
	{
		// Enum.Parse throws if the record's world name is not a WorldName member. The world's
		// integer value is then cast straight to WorldSize and, in Root's call, to
		// EnvironmentType, so the enums are paired by position. A world with value 2 gets size 2
		// and s = 1 + 2 * 0.5 = 2.
		WorldName world = (WorldName)Enum.Parse(typeof(WorldName), r.WorldName);
		var size = (CameraBounds.WorldSize)(int)world;
		float s = 1f + (int)size * 0.5f;
		GameObject level = Root(r.WorldName + "_" + r.numericId, LevelType.Normal, (EnvironmentType)(int)world, world, size, s);
		// Integer division: 5 monsters give 3 + 1 = 4 pebbles, and 10 monsters give 3 + 3 = 6.
		int monsters = r.NumKings + r.NumPrinces + r.NumNormal, pebbles = 3 + monsters / 3;
		// Below 10 monsters one spawn holds every pebble. From 10 up the pebbles are split between
		// two mirrored spawns.
		if (monsters < 10)
			Spawn(level, "Spawn 1", 30 * s, -18 * s, 2f, SpawnWebTrigger.SpawnIdType.Left, 1, pebbles);
		else
		{
			// The left spawn gets the larger half. With 7 pebbles, Spawn 1 holds Pebble 1 to 4,
			// and Spawn 2 starts at 7 - 3 + 1 = 5 and holds Pebble 5 to 7, so the names stay
			// unique across both spawns.
			Spawn(level, "Spawn 1", 30 * s, -18 * s, 2f, SpawnWebTrigger.SpawnIdType.Left, 1, pebbles - pebbles / 2);
			Spawn(level, "Spawn 2", -36 * s, -18 * s, -2f, SpawnWebTrigger.SpawnIdType.Right, pebbles - pebbles / 2 + 1, pebbles / 2);
		}
		// m runs on through all three loops, so kings, then princes, then normal monsters take
		// consecutive grid cells and move types. With 2 kings and 1 prince the prince gets m = 2.
		int m = 0;
		for (int i = 1; i <= r.NumKings; i++) AddMonster(level, "King " + i, MonsterType.King, m++, s);
		for (int i = 1; i <= r.NumPrinces; i++) AddMonster(level, "Prince " + i, MonsterType.Prince, m++, s);
		for (int i = 1; i <= r.NumNormal; i++) AddMonster(level, "Monster " + i, MonsterType.Normal, m++, s);
		// One trigger sphere per ticket id, named "Ticket", "Ticket 2", and so on, at x = (-6 +
		// 8t) * s: -6, 2, 10 for s = 1. The lambda reads t while Add runs it, before the loop
		// moves on, so each GoldenTicket gets its own id.
		for (int t = 0; t < r.tickets.Length; t++)
		{
			GameObject ticket = Obj(t == 0 ? "Ticket" : "Ticket " + (t + 1), level, (-6 + 8 * t) * s, 24 * s, -2);
			Add<SphereCollider>(ticket, c => { c.radius = 2f; c.isTrigger = true; });
			Sprite(ticket, "Shine:6:loop");
			Add<GoldenTicket>(ticket, g => g.tickedId = r.tickets[t]);
		}
		// Every normal level gets exactly one prop, chosen by its global index.
		AddProp(level, PropKinds[index % PropKinds.Length], s);
		if (index == 0)
		{
			// The first level introduces the pebble: the popup holds the launch until the screen is touched.
			GameObject popup = Obj("New pebble", level, 0, 0, -20);
			// The popup sits at z -20, nearer the camera (at z -100) than any other object in the
			// level.
			Sprite(popup, "Popup");
			Add<SimpleSprite>(Obj("New pebble picture", popup, 0, 3));
			Text("New pebble text", popup, 0, -3, "", "PAUSE_TUTORIAL_0");
			Add<NewPebblePopup>(popup);
		}
	}

	/// <summary>A fun park: flowers (some special, some moving) to pick with a few pebbles, a speed flower and one
	/// more prop; the camera scrolls up to 40 units and follows the launched pebble.</summary>
	public static void FunPark(FunParkLevelSetting p)
	{
		// Parks always use the Medium world size, so s is fixed at 1.5 to match the Medium entry
		// of 1, 1.5, 2.
		const float s = 1.5f;
		GameObject level = Root("funpark_" + p.numericId, LevelType.FunPark, EnvironmentType.Forest, WorldName.Funpark, CameraBounds.WorldSize.Medium, s);
		// Finds the CameraBounds that Root placed under "Camera Bounds". Root sets its range to
		// 0..0; parks widen it here so the camera can scroll up.
		CameraBounds bounds = level.GetComponentInChildren<CameraBounds>();
		bounds.minY = 0;
		bounds.maxY = 40;
		// A park always has one spawn with three pebbles.
		Spawn(level, "Spawn 1", 30 * s, -18 * s, 2f, SpawnWebTrigger.SpawnIdType.Left, 1, 3);
		// The flower count grows with the park id: id 3 gives 7 normal flowers and 1 + 1 = 2
		// special ones, 9 in all.
		int normal = 4 + p.numericId, special = 1 + p.numericId / 3;
		for (int i = 0; i < normal + special; i++)
		{
			// Specials take the last indexes, so they fill the end of the grid.
			bool isSpecial = i >= normal;
			string name = isSpecial ? "Special flower " + (i - normal + 1) : "Flower " + (i + 1);
			// The grid has five columns 12 apart and rows 24 apart. For i = 7: column 2, row 1,
			// giving (-30 + 24, -12 + 24) * 1.5 = (-9, 18).
			Vector3 at = new Vector3((-30 + i % 5 * 12) * s, (-12 + i / 5 * 24) * s, -2);
			GameObject flower = Obj(name, level, at.x, at.y, at.z);
			Add<SphereCollider>(flower, c => { c.radius = 1.5f; c.isTrigger = true; });
			Sprite(flower, isSpecial ? "Special:4:loop" : "Flower:4:loop");
			Add<FlowerPickup>(flower, f => { f.isSpecial = isSpecial; f.pickupSound = Clip("Flower pickup"); });
			// The move type cycles with i % 3. Only flowers whose type is Walk get a path, an
			// 8-unit horizontal stretch centred on the flower.
			var move = (MonsterMoveType)(i % 3);
			if (move == MonsterMoveType.Walk)
				Path(flower, name, at + new Vector3(-4, 0), at + new Vector3(4, 0));
			Add<FlowerMoveState>(flower, f => { f.moveType = move; f.moveSpeedModifier = 5f; });
		}
		// The speed flower is always added. The second prop is skipped when numericId % 7 selects
		// "Speed flower" too, so a park never gets two speed flowers.
		AddProp(level, "Speed flower", s);
		string other = PropKinds[p.numericId % PropKinds.Length];
		if (other != "Speed flower") AddProp(level, other, s);
	}

	/// <summary>
	/// Builds the parts every level shares: the Level component with its type, environment and
	/// world, a ThemePack, the camera bounds, a background, environment effects and the ground.
	/// Forest gets a sun light; every other environment gets dust particles.
	/// </summary>
	static GameObject Root(string name, LevelType type, EnvironmentType environment, WorldName world, CameraBounds.WorldSize size, float s)
	{
		GameObject level = Obj(name);
		Add<Level>(level, l => { l.type = type; l.environment = environment; l.worldName = world; });
		Add<ThemePack>(level);
		// minY = maxY = 0 stops vertical scrolling; only FunPark widens this range afterwards.
		Add<CameraBounds>(Obj("Camera Bounds", level), b => { b.currentSize = size; b.minY = 0; b.maxY = 0; });
		// z 20 keeps the background behind everything else in the level.
		GameObject background = Obj("Background", level, 0, 0, 20);
		Add<MeshRenderer>(background).sharedMaterial = new Material();
		Add<MakeTransparentAtEnable>(background);
		// FunPark passes Forest, so parks always get the sun light.
		if (environment == EnvironmentType.Forest)
		{
			GameObject sun = Obj("Sun light", level, -10 * s, 10 * s, 10);
			Sprite(sun, "Rays");
			Add<EnvironmentSunLight>(sun);
		}
		else
		{
			GameObject dust = Obj("Dust", level, 0, 0, 5);
			Add<ParticleEmitter>(dust);
			Add<EnvironmentDustParticles>(dust);
		}
		// The ground is centred at y = -22s. Its box is 100s wide and 4s tall, so its top edge is
		// at local y 2s. The spline line from -50s to 50s and the grass both sit on that edge.
		GameObject ground = Obj("Ground", level, 0, -22 * s);
		ground.layer = Layers.GroundCollision;
		Box(ground, 100 * s, 4 * s);
		Add<Ground>(ground);
		Add<RageSpline>(ground, g => { g.points.Add(new Vector3(-50 * s, 2 * s)); g.points.Add(new Vector3(50 * s, 2 * s)); });
		Add<RageSplineDecorator>(ground);
		Add<RageSplineDecoration>(Obj("Grass", ground, 0, 2 * s, -1));
		return level;
	}

	/// <summary>A spawn point with its pebbles "Pebble first".."Pebble first+count-1" in launch order; a positive
	/// offset lines them up to the right and launches them to the left (arrow key: spawnId).</summary>
	static void Spawn(GameObject level, string name, float x, float y, float offset, SpawnWebTrigger.SpawnIdType id, int first, int count)
	{
		// SpawnPoint and SpawnWebTrigger get the same spawnId, so the point and its arrow trigger
		// refer to one side.
		GameObject spawn = Obj(name, level, x, y);
		Add<SpawnPoint>(spawn, p => { p.spawnOffset = offset; p.spawnId = id; });
		Add<SpawnWebTrigger>(spawn, t => t.spawnId = id);
		Add<SpawnPointBuilder>(spawn);
		// Each pebble is a child of the spawn at z -4. Its body is frozen in Z to keep it in the
		// level plane.
		for (int i = 0; i < count; i++)
		{
			string pebbleName = "Pebble " + (first + i);
			GameObject go = Obj(pebbleName, spawn, 0, 0, -4);
			Add<Rigidbody>(go, b => { b.isKinematic = true; b.mass = 4f; b.constraints = RigidbodyConstraints.FreezePositionZ; });
			Add<SphereCollider>(go, c => { c.radius = 1f; c.center = new Vector3(0, 1, 0); });
			// The collider is centred at y 1 with radius 1, so it spans 0 to 2. The sprite height
			// of 2 covers the same span.
			Sprite(go, "Idle:8", "Idle 0:8", "Idle 1:8", "Idle 2:8", "Walk:4:loop", "Attack:4", "Rolling:4", "Win:8").height = 2f;
			// sortIndex counts from 0 within each spawn, while the names continue from first. In a
			// two-spawn level, "Pebble 5" can have sortIndex 0.
			int order = i;
			Add<Pebble>(go, p => p.sortIndex = p.sortIndexOffline = order);
			Add<PebbleWinState>(go);
			Add<PebbleCompleteState>(go);
			Add<Projectile>(go);
			Add<PebbleIdleState>(go, st => st.expressions.Add(Clip("Pebble giggle")));
			Add<PebbleWaitingToAttackState>(go, st => { st.startRollingSounds.Add(Clip("Pebble go")); st.readyToAttackSounds.Add(Clip("Pebble ready")); });
			Add<PebbleRollingState>(go, st =>
			{
				st.materialBasedSound.Add(new PebbleRollingState.MaterialSound { material = PebbleRollingState.GroundMaterial.Grass, loopingClip = Clip("Rolling on grass", 2f), startingClip = Clip("Start rolling") });
				st.collisionSound = Clip("Pebble crash");
				st.rollPushAmount = 20f;
			});
			// Each pebble gets its own shard prefab, and the Projectile on it becomes the
			// attacker's projectilePrefab. pebbleName is declared inside the loop, so each builder
			// uses its own pebble's name whenever it runs.
			Add<Attacker>(go, a => a.projectilePrefab = Engine.Prefab(() =>
			{
				GameObject shard = Obj(pebbleName + " Shard");
				Add<Rigidbody>(shard);
				Add<SphereCollider>(shard, c => c.radius = 0.5f);
				Sprite(shard, "Shard");
				Add<Projectile>(shard, pr => pr.onBreakSounds.Add(Clip("Shard break")));
				return shard;
			}).GetComponent<Projectile>());
		}
	}

	/// <summary>A monster: Body (collider, kinematic rigidbody, sprite), its parts under an AttachmentHandler (eye with
	/// pupil and eyelid, mouth, crown for kings and princes, a horn that flies off as a projectile) and its TweenPath.
	/// Monsters stand on a grid; the move type goes round Normal (path loop), Hoover and Walk (on the ground).</summary>
	static void AddMonster(GameObject level, string name, MonsterType type, int m, float s)
	{
		// The grid has four columns 12 apart and rows 9 apart. For m = 5: column 1, row 1, giving
		// (-12, 3) * s.
		Vector3 at = new Vector3((-24 + m % 4 * 12) * s, (-6 + m / 4 * 9) * s);
		// The move type cycles with m % 3, independently of the monster type.
		var move = (MonsterMoveType)(m % 3);
		// The body and parts are made before the monster object, so their Start (where a part clears its no-hit
		// list) runs before Monster.Start fills those lists.
		GameObject body = Obj(name + " Body", level, at.x, at.y);
		// The body and every part are on the MonsterPart layer.
		body.layer = Layers.MonsterPart;
		Add<Rigidbody>(body, b => b.isKinematic = true);
		Add<SphereCollider>(body, c => c.radius = 2f);
		Sprite(body, "Idle:4:loop", "Burst:6");
		Body monsterBody = Add<Body>(body);
		// Parts hang under their own object at the monster's position, not under the body.
		GameObject parts = Obj(name + " Parts", level, at.x, at.y);
		Add<AttachmentHandler>(parts);
		GameObject eye = Part(parts, name + " Eye", AttachmentType.Eye, 0, 0.8f, "Life:4");
		// The pupil and eyelid sit slightly nearer the camera than the eye, and the eyelid (-0.6)
		// is in front of the pupil (-0.5).
		GameObject pupil = Obj(name + " Pupil", eye, 0, 0, -0.5f), eyelid = Obj(name + " Eyelid", eye, 0, 0, -0.6f);
		Sprite(pupil, "Pupil");
		Add<PupilAnimator>(pupil);
		Sprite(eyelid, "Animation:5");
		Add<MonsterEye>(eye, e => { e.pupile = pupil; e.eyelid = eyelid; });
		Add<MonsterMouth>(Part(parts, name + " Mouth", AttachmentType.Mouth, 0, -1f, "animation:4:loop", "laugh:4:loop", "scream:4:loop"));
		// Only kings and princes get a crown: King gets Crown, Prince gets PrinceCrown.
		if (type != MonsterType.Normal)
			Part(parts, name + " Crown", type == MonsterType.King ? AttachmentType.Crown : AttachmentType.PrinceCrown, 0, 2.5f, "Crown");
		Part(parts, name + " Horn", AttachmentType.Normal, 1.8f, 1.4f, "Horn");
		// The monster object is made last, as the existing note above requires.
		GameObject go = Obj(name, level, at.x, at.y);
		// Assigning transform.parent in Unity keeps world positions. Body, parts and monster all
		// stand at the same point, so body and parts end up at local (0, 0) under the monster.
		body.transform.parent = parts.transform.parent = go.transform;
		Add<MonsterMoveState>(go, x =>
		{
			x.moveSpeedModifier = move == MonsterMoveType.Walk ? 0.2f : 6f;
			x.laughSounds.Add(Clip("Monster laugh"));
			x.talkSounds.Add(Clip("Monster talk"));
		});
		Add<MonsterBuilder>(go);
		// Walkers get an 8-unit horizontal path. Every other monster gets a four-point loop around
		// its cell: right 3, up 2, left 3, down 2.
		if (move == MonsterMoveType.Walk)
			Path(go, name, at + new Vector3(-4, 0), at + new Vector3(4, 0));
		else
			Path(go, name, at + new Vector3(3, 0), at + new Vector3(0, 2), at + new Vector3(-3, 0), at + new Vector3(0, -2));
		// Monster is added only after its path and move state exist. It receives the Body
		// component built above.
		Add<Monster>(go, x => { x.type = type; x.moveType = move; x.body = monsterBody; });
	}

	/// <summary>
	/// Every part is on the MonsterPart layer at z -1, in front of the body. Each has a kinematic
	/// body, a 0.6-radius collider, its own sprite animations and an Attachment of the given type
	/// with landing and break-off clips.
	/// </summary>
	static GameObject Part(GameObject parts, string name, AttachmentType type, float x, float y, params string[] anims)
	{
		GameObject go = Obj(name, parts, x, y, -1);
		go.layer = Layers.MonsterPart;
		Add<Rigidbody>(go, b => b.isKinematic = true);
		Add<SphereCollider>(go, c => c.radius = 0.6f);
		Sprite(go, anims);
		Add<Attachment>(go, a => { a.type = type; a.hitGroundSound = Clip("Part lands"); a.breakOffSound = Clip("Part breaks off"); });
		return go;
	}

	/// <summary>
	/// Adds the path on a child named after its owner, holding exactly the points given.
	/// </summary>
	static void Path(GameObject owner, string name, params Vector3[] points)
	{
		Add<TweenPath>(Obj(name + " Path", owner), t => t.points = points);
	}

	/// <summary>A level prop named by its kind, on the pebbles' way.</summary>
	static void AddProp(GameObject level, string kind, float s)
	{
		// Geyser, Snot geyser, Boing and Pipes keep the default spot (10s, -14s); Fan, Bridge and
		// Speed flower move it. A kind not matched below stays a bare object.
		GameObject go = Obj(kind, level, 10 * s, -14 * s, -1);
		switch (kind)
		{
			case "Fan":
				go.transform.localPosition = new Vector3(0, 4 * s, -1);
				Box(go, 12, 12, true);
				Sprite(go, "Spin:4:loop");
				Audio(go);
				Add<Fan>(go, f => { f.powerType = Fan.FanPower.Strong; f.loopSound = Clip("Fan loop", 2f); });
				break;
			case "Geyser":
			case "Snot geyser":
				Box(go, 4, 12, true);
				Sprite(go, "On:4:loop", "Off:4");
				Audio(go);
				// Both geyser kinds go into a GejserWater variable, so GejserSnott derives from it
				// and takes the same power, delay and vent settings.
				GejserWater g = kind == "Geyser" ? Add<GejserWater>(go) : Add<GejserSnott>(go);
				g.powerType = GejserWater.PowerType.Moderate;
				g.startDelay = 1f;
				g.ventSound = Clip("Geyser vent", 2f);
				break;
			case "Boing":
				Box(go, 6, 2);
				Sprite(go, "Boing");
				Add<BoingComponent>(go, b => b.boingSound = Clip("Boing"));
				break;
			case "Bridge":
				// endPos is taken from the world position after the move, 20s to the right.
				// Rebuild runs only after obj and endPos are set.
				go.transform.localPosition = new Vector3(-10 * s, -12 * s, -1);
				GameObject plank = Engine.Prefab(() =>
				{
					GameObject p = Obj("Plank");
					Add<Rigidbody>(p, b => b.useGravity = false); // the hinges hold the planks up
					Box(p, 4, 1);
					Sprite(p, "Plank");
					return p;
				});
				Add<Bridge>(go, b => { b.obj = plank; b.endPos = go.transform.position + new Vector3(20 * s, 0); }).Rebuild();
				break;
			case "Speed flower":
				go.transform.localPosition = new Vector3(16 * s, -16 * s, -1);
				Add<SphereCollider>(go, c => { c.radius = 2f; c.isTrigger = true; });
				Sprite(go, "Bloom:4:loop");
				// Reads the type that Root stored on the Level component, so parks get the
				// SpeedFlowerVariate subclass.
				SpeedFlower speed = level.GetComponent<Level>().type == LevelType.FunPark ? Add<SpeedFlowerVariate>(go) : Add<SpeedFlower>(go);
				speed.boostSound = Clip("Boost");
				break;
			case "Pipes":
				Sprite(go, "Pipes");
				Audio(go);
				Add<Pipes>(go, p => p.loopSound = Clip("Pipes loop", 2f));
				break;
		}
	}

	/// <summary>The in-game scene loaded on top of a level: the level camera, the HUD camera and UIManager, the HUD
	/// (panels, game states) and the PrefabManager.</summary>
	public static void InGame(bool park)
	{
		// The level camera sees every layer but Hud. The HUD camera at y -5000 sees only Hud and
		// frames the HUD root placed at the same y, far from the level.
		Camera main = Build.Camera("Camera Main", 0, 0, -100, 30);
		main.cullingMask = ~(1 << Layers.Hud);
		Add<CameraMover>(main.gameObject);
		Add<CameraShake>(main.gameObject);
		Camera hudCamera = Build.Camera("HUD Camera", 0, -5000, -10, 10);
		hudCamera.cullingMask = 1 << Layers.Hud;
		GameObject hudScene = Obj("HUD Scene");
		// UIManager goes on the same object as HudScene, which keeps it as hudManager.
		Add<HudScene>(hudScene, h => { h.hudCamera = hudCamera; h.hudManager = Add<UIManager>(hudScene); });

		GameObject root = Obj("HUD", null, 0, -5000);
		Add<UIPanelManager>(root);
		HUD hud = Add<HUD>(root);
		Add<GameComponent>(root);
		Add<CameraPanorama>(root);
		Add<Play>(root);
		Add<WinState>(root, w => w.scoreSound = Clip("Pebble score"));
		Add<LossState>(root);
		if (park) Add<WinFlowerPark>(root);

		GameObject inGame = Panel("InGame", root, true);
		// The pause button both switches to the Pause panel and, through Method, calls
		// hud.OnPause.
		hud.ingamePause = PanelButton("Pause", inGame, 13, 8, "Pause");
		Method(hud.ingamePause, hud, "OnPause");
		Text("Score label", inGame, -14, 9, "", "SCORE");
		hud.scoreText = Text("Score", inGame, -10, 9);

		GameObject pause = Panel("Pause", root);
		Add<PauseScreen>(pause);
		Text("Pause title", pause, 0, 8, "", "PAUSE_TITLE");
		// Continue and Replay switch back to InGame; the method each one also calls tells them
		// apart.
		Label(Method(PanelButton("Continue", pause, 0, 4, "InGame"), hud, "OnContinue"), "PAUSE_CONTINUE");
		Label(Method(PanelButton("Replay", pause, 0, 2, "InGame"), hud, "OnReplay"), "PAUSE_REPLAY");
		Label(Button<UIButton>("Levels", pause, 0, 0, hud, park ? "OnLevelSelectorFunPark" : "OnLevelSelector"), "PAUSE_LEVELS");
		Add<TutorialText>(Text("Tutorial", pause, 0, -6).gameObject);
		Social(pause, hud);

		GameObject win = Panel("Win", root);
		WinScreen screen = Add<WinScreen>(win, w =>
		{
			w.flowerPark = park;
			w.winSong = Clip("Win song", 4f);
			w.scoreSound = Clip("Score count", 1f);
			w.medalSound = Clip("Medal");
			w.highscoreSound = Clip("Highscore");
			w.monsterCountUpSound = Clip("Count up", 0.5f);
		});
		Text("Win title", win, 0, 8, "", "WIN_TITLE");
		if (!park) Text("Kills label", win, -6, 5, "", "WIN_MONSTERS");
		screen.numText = Text("Kills", win, 0, 5);
		screen.totalText = Text("Kills total", win, 2, 5);
		screen.scoreText = Text("Win score", win, 0, 3);
		screen.totalScoreLabel = Text("Highscore label", win, -6, 1);
		screen.highscore = Text("Highscore", win, 0, 1);
		// Medal and highscore art start hidden. Each carries a caption text on the same object.
		screen.imageMedal = Shown(Sprite(Obj("Medal", win, 6, 5), "Medal"), "MEDAL");
		screen.imageHighscore = Shown(Sprite(Obj("New highscore", win, 6, 1), "Highscore:2"), "NEW HIGHSCORE");
		screen.starEmitter = Add<ParticleEmitter>(Obj("Stars", win));
		screen.starEmitterSmall = Add<ParticleEmitter>(Obj("Small stars", win));
		screen.hideOnHighscorePebble1 = Sprite(Obj("Pebble art 1", win, -8, -8), "Pebble");
		screen.hideOnHighscorePebble2 = Sprite(Obj("Pebble art 2", win, -6, -8), "Pebble");
		screen.hideOnHighscorePebble3 = Sprite(Obj("Pebble art 3", win, -4, -8), "Pebble");
		screen.levelText = LevelText(win, hudCamera);
		if (park)
		{
			Add<WinScreenFunPark>(win, f => { f.numPicked = Text("Flowers picked", win, 0, -1); f.flower = Sprite(Obj("Flower icon", win, 4, -1), "Flower").gameObject; });
			Label(Method(PanelButton("Replay", win, 0, -3, "InGame"), hud, "OnReplay"), "PAUSE_REPLAY");
			Label(Button<UIButton>("Levels", win, 4, -3, hud, "OnLevelSelectorFunPark"), "PAUSE_LEVELS");
		}
		else
		{
			// imageTicket is a panel button with an empty panel name; its effect comes from
			// hud.GoToFlowerParkLevel.
			screen.imageTicket = Method(PanelButton("Go to fun park", win, 8, -3, ""), hud, "GoToFlowerParkLevel");
			Label(Button<UIButton>("Next level", win, 0, -3, hud, "OnNextLevel"), "WIN_NEXT");
			Label(Method(PanelButton("Replay", win, -4, -3, "InGame"), hud, "OnReplay"), "PAUSE_REPLAY");
			Label(Button<UIButton>("Levels", win, 4, -3, hud, "OnLevelSelector"), "PAUSE_LEVELS");
		}
		// Makes one piece of art per PebbleTypeKey value, spaced 4 units apart from x -10 by the
		// key's integer value. PlayAnim(0) starts its first animation, "Appear".
		foreach (WinScreenPebble.PebbleTypeKey key in Enum.GetValues(typeof(WinScreenPebble.PebbleTypeKey)))
		{
			PackedSprite art = Sprite(Obj("Win pebble " + key, win, -10 + 4 * (int)key, -6), "Appear:4", "Win:8");
			art.PlayAnim(0);
			Add<WinScreenPebble>(art.gameObject, p => p.pebbleType = key);
		}
		Social(win, hud);

		// Normal levels also get the Loose and FlowerFound panels, which parks never have.
		if (!park)
		{
			GameObject loose = Panel("Loose", root);
			// The lambda runs inside Add, so both button layout objects already exist when the
			// buttons below are placed under them.
			LooseScreen looseScreen = Add<LooseScreen>(loose, l =>
			{
				l.monsterLaugh.Add(Clip("Monsters laugh", 2f));
				l.looseImage = Add<Animation>(Obj("Loser image", loose, 0, 4), a => a.clip = new AnimationClip("Loser", 1f));
				l.levelText = LevelText(loose, hudCamera);
				l.ticket = Method(PanelButton("Go to fun park", loose, 8, -3, ""), hud, "GoToFlowerParkLevel");
				l.UnlockedButtonLayout = Obj("Unlocked buttons", loose);
				l.LockedButtonLayout = Obj("Locked buttons", loose);
				l.BuyUnlock = Label(Button<UIButton>("Unlock all levels", loose, 0, -6, hud, "StoreUnlock"), "MENU_UNLOCK_LEVELS").gameObject;
			});
			Text("Loss title", loose, 0, 8, "", "LOSS_TITLE");
			Label(Button<UIButton>("Next level", looseScreen.UnlockedButtonLayout, 0, -3, hud, "OnNextLevel"), "WIN_NEXT");
			Text("Next locked", looseScreen.LockedButtonLayout, 0, -3, "", "LOSS_NEXT_LOCKED");
			Label(Method(PanelButton("Replay", loose, -4, -3, "InGame"), hud, "OnReplay"), "PAUSE_REPLAY");
			Label(Button<UIButton>("Levels", loose, 4, -3, hud, "OnLevelSelector"), "PAUSE_LEVELS");
			// A stand-alone laughing monster. It reuses the level monster's eye and mouth art but
			// has no Body, Attachment or path.
			GameObject laughing = Obj("Laughing monster", loose, -8, 4);
			Sprite(laughing, "Idle:4:loop");
			GameObject eye = Obj("Laughing monster eye", laughing, 0, 0.8f), pupil = Obj("Laughing monster pupil", eye), lid = Obj("Laughing monster eyelid", eye);
			Sprite(eye, "Life:4");
			Add<Rigidbody>(eye, b => b.isKinematic = true);
			Sprite(pupil, "Pupil");
			Sprite(lid, "Animation:5");
			Add<MonsterEye>(eye, e => { e.pupile = pupil; e.eyelid = lid; });
			Add<MonsterMouth>(Sprite(Obj("Laughing monster mouth", laughing, 0, -1), "animation:4:loop", "laugh:4:loop", "scream:4:loop").gameObject);
			Add<LooseMonster>(laughing);

			GameObject found = Panel("FlowerFound", root);
			Text("Ticket title", found, 0, 4, "", "TICKET_FOUND");
			SpriteText tap = Text("Tap to continue", found, 0, -4, "", "TICKET_TAP_TO_CONTINUE");
			// The tap prompt starts with its renderer off; TicketFoundScreen holds it as
			// tapToContinue.
			tap.renderer.enabled = false;
			Add<TicketFoundScreen>(found, t => { t.tapToContinue = tap; t.pickupSound = Clip("Ticket pickup"); });
		}
		// Walks only the children that exist at this point, so every HUD object must be made
		// above. The Prefab Manager made below stays off the Hud layer.
		SetLayer(root, Layers.Hud);

		Add<PrefabManager>(Obj("Prefab Manager"), m =>
		{
			m.ClickButton = Engine.Prefab(() =>
			{
				GameObject b = Obj("Launch");
				// The launch button prefab carries the "AttackClick" tag and a 3 by 3 box.
				b.tag = "AttackClick";
				Add<UIButton>(b);
				Box(b, 3, 3);
				return b;
			});
			m.WebArrow = Engine.Prefab(() => Sprite(Obj("Arrow"), "Arrow").gameObject);
			// Text with a null parent makes a root object, so the popup prefab has no parent.
			m.Score = Engine.Prefab(() => Add<ScorePopup>(Text("Score popup", null, 0, 0).gameObject).gameObject).GetComponent<ScorePopup>();
			m.ParticleExplosion = Explosion("Explosion");
			m.ParticleExplosionParticles = Explosion("Explosion particles");
			m.ParticleMonsterHit = Explosion("Monster hit");
			m.ParticleDustLeft = Engine.Prefab(() => { GameObject d = Obj("Dust cloud"); Add<ParticleEmitter>(d); return d; });
			m.ParticleDust = Engine.Prefab(() => { GameObject d = Obj("Dust puff"); Add<ParticleEmitter>(d); return d; });
			m.monsterSounds.onExplode.Add(Clip("Monster explodes"));
			m.monsterSounds.onDeath.Add(Clip("Monster dies"));
			m.pebbleSounds.happy.Add(Clip("Pebbles cheer"));
			// One 60-second music clip for each EnvironmentType value.
			foreach (EnvironmentType e in Enum.GetValues(typeof(EnvironmentType)))
				m.environmentMusic.Add(new PrefabManager.EnvironmentMusic { environment = e, music = Clip(e + " music", 60f) });
		});
	}

	/// <summary>
	/// Each call builds a separate burst prefab with a PebbleExplosion, so the three particle slots
	/// hold distinct objects.
	/// </summary>
	static GameObject Explosion(string name)
	{
		return Engine.Prefab(() =>
		{
			GameObject go = Obj(name);
			Sprite(go, "Burst:6");
			Add<PebbleExplosion>(go);
			return go;
		});
	}

	/// <summary>The share button (opens the LikeButton menu of Facebook and Twitter buttons) and the rate button.</summary>
	static void Social(GameObject panel, HUD hud)
	{
		// Facebook and Twitter sit under the share menu. The LikeButton is added to that menu
		// while the Share button's arguments are evaluated, and Share invokes its OnClicked.
		GameObject menu = Obj("Share menu", panel, 12, -6);
		Button<UIButton>("Facebook", menu, 0, 0, hud, "LikeFacebook");
		Button<UIButton>("Twitter", menu, 2, 0, hud, "LikeTwitter");
		Button<UIButton>("Share", panel, 10, -8, Add<LikeButton>(menu), "OnClicked");
		Label(Button<UIButton>("Rate", panel, 6, -8, hud, "RateThisApp"), "MENU_RATE");
	}

	/// <summary>
	/// Returns the EZScreenPlacement rather than the text. It places the level name at screen
	/// position (480, -60) through the HUD camera.
	/// </summary>
	static EZScreenPlacement LevelText(GameObject panel, Camera hudCamera)
	{
		SpriteText text = Text("Level name", panel, 0, 0);
		Add<LevelTextDisplay>(text.gameObject);
		return Add<EZScreenPlacement>(text.gameObject, p =>
		{
			p.renderCamera = hudCamera;
			p.screenPos = new Vector3(480, -60);
		});
	}

	/// <summary>
	/// Overwrites whatever target Button set; PanelButton sets none, so this is how a panel button
	/// also calls a method.
	/// </summary>
	static T Method<T>(T button, MonoBehaviour script, string method) where T : UIButton
	{
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return button;
	}

	/// <summary>
	/// Adds a localized child text at the button's centre, named after the button.
	/// </summary>
	static T Label<T>(T button, string phraseKey) where T : UIButton
	{
		Text(button.name + " label", button.gameObject, 0, 0, "", phraseKey);
		return button;
	}

	/// <summary>Art hidden at start; its placeholder shows a caption (sharing the sprite's renderer) when shown.</summary>
	static PackedSprite Shown(PackedSprite sprite, string caption)
	{
		sprite.hideAtStart = true;
		Add<SpriteText>(sprite.gameObject, t => t.Text = caption);
		return sprite;
	}

	/// <summary>
	/// Depth-first over the children that exist now.
	/// </summary>
	static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}
}
