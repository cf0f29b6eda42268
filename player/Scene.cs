// The game's main scene, as Unity's inspector held it: cameras, the singletons with their data
// lists, the menus, popups and game UI with their buttons and labels, and the prefabs and
// Resources paths the scripts load. Art and sound are blank placeholder objects.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using SmoothMoves;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the whole scene through static helpers. Build sets guiCamera and weaponAtlas early
	/// because later helpers (Sprite, Menu and the shop rows) read them. The layer numbers below
	/// serve two purposes: they set which physics layers collide, and they form each GUI
	/// controller's layer mask.
	/// </summary>
	public static class Scene
	{
		/// <summary>
		/// Each menu's mask is 1 &lt;&lt; its layer, so LAYER_GUI gives 1024 and LAYER_GAME_UI
		/// gives 65536. Session.Tap accepts only buttons on these two GUI layers.
		/// </summary>
		public const int LAYER_GUI = 10;
		public const int LAYER_HERO = 11;
		public const int LAYER_HERO_WEAPON = 12;
		public const int LAYER_ENEMY = 13;
		public const int LAYER_ENEMY_WEAPON = 14;
		public const int LAYER_SKILL = 15;
		// The game UI's own: its controller, and the hero's controls, see none of the menus' and
		// popups' buttons over it.
		public const int LAYER_GAME_UI = 16;

		/// <summary>
		/// The hero's sword textures. MakeHero adds one swap from "katana" for each name, and the
		/// same names fill weaponAtlas, which every Sprite and both shop rows use.
		/// </summary>
		static readonly string[] SWORD_SPRITES = { "firesword_s", "firesword_m", "firesword_l", "katana", "lightening_m", "lightening_l", "watersword_s", "watersword_m", "watersword_l" };

		/// <summary>
		/// Set in Build before MakeGUI runs. Menu hands it to every GUI controller, and Session
		/// finds it again through the first menu in the manager's list.
		/// </summary>
		static Camera guiCamera;
		/// <summary>
		/// Must exist before MakeShopPrefabs and MakeGUI, because their Sprite calls and shop rows
		/// take it by reference.
		/// </summary>
		static exAtlas weaponAtlas;

		/// <summary>
		/// Builds the scene from the tables in dataDir, then wakes it.
		/// </summary>
		public static void Build(string dataDir)
		{
			// Everything up to EndLoading is setup only. Session runs the first frame after Build
			// returns.
			Engine.BeginLoading();
			// Layers are set up before any collider exists.
			SetUpLayers();

			// The camera sits 500 units back, so objects at z 0 are at the distance the field of
			// view is computed for. atan(320 / 500) is about 32.6 degrees, doubled to about 65.2
			// for the full vertical view.
			GameObject mainCamera = Make("Main Camera", null, 0f, 0f, -500f);
			mainCamera.tag = "MainCamera";
			// At 500 units from the camera one unit is one pixel of the 640 pixel high screen.
			mainCamera.AddComponent<Camera>().fieldOfView = 2f * (float)System.Math.Atan(320.0 / 500.0) * 180f / Mathf.PI;
			// Orthographic size is half the view height, so 320 spans 640 units over the 640 pixel
			// screen: one unit per pixel, as for the main camera. The GUI holders, at z 0 to -20,
			// lie in front of it.
			guiCamera = Make("GUI Camera", null, 0f, 0f, -100f).AddComponent<Camera>();
			guiCamera.orthographic = true;
			guiCamera.orthographicSize = 320f;
			// The farthest camera carries the skybox rotation. BackgroundController gets a
			// reference to this same camera below.
			GameObject bgCamera = Make("BG Camera", null, 0f, 0f, -1000f);
			bgCamera.AddComponent<Camera>();
			bgCamera.AddComponent<RotateSkyBox>();

			// One atlas, built once, whose elements are the sword sprite names.
			weaponAtlas = new exAtlas();
			weaponAtlas.name = "WeaponAtlas";
			weaponAtlas.elements.AddRange(SWORD_SPRITES);

			// System.Text.Json skips public fields unless IncludeFields is set, so without it the
			// data classes' fields would stay at their defaults.
			JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
			// GameData and its three data lists share one object. Each list's dataArray is filled
			// straight from its JSON file.
			GameObject gameDataObject = Make("GameData", null, 0f, 0f, 0f);
			GameData gameData = gameDataObject.AddComponent<GameData>();
			gameData.skillDataList = gameDataObject.AddComponent<SkillDataList>();
			gameData.skillDataList.dataArray = Load<SkillData[]>(dataDir, "skills.json", json);
			gameData.stageDataList = gameDataObject.AddComponent<StageDataList>();
			gameData.stageDataList.dataArray = Load<StageData[]>(dataDir, "stages.json", json);
			gameData.messageDataList = gameDataObject.AddComponent<MessageDataList>();
			gameData.messageDataList.dataArray = Load<MessageData[]>(dataDir, "messages.json", json);

			// weapons.json holds an array of arrays, and list i of the controller gets inner array
			// i. With three inner arrays there are three WeaponDataList components, at indexes 0
			// to 2, all on the controller's own object.
			WeaponData[][] weapons = Load<WeaponData[][]>(dataDir, "weapons.json", json);
			WeaponDataController weaponDataController = Make("WeaponDataController", null, 0f, 0f, 0f).AddComponent<WeaponDataController>();
			weaponDataController.weaponDataListList = new WeaponDataList[weapons.Length];
			for (int i = 0; i < weapons.Length; i++)
			{
				weaponDataController.weaponDataListList[i] = weaponDataController.gameObject.AddComponent<WeaponDataList>();
				weaponDataController.weaponDataListList[i].dataArray = weapons[i];
			}

			GameString gameString = Make("GameString", null, 0f, 0f, 0f).AddComponent<GameString>();
			// The strings come from strings.json. The spacing arrays are set to empty rather than
			// left null.
			gameString.Strings = Load<GameString.LocalStrings[]>(dataDir, "strings.json", json);
			gameString.characterSpacings = new float[0];
			gameString.lineSpacings = new float[0];

			Make("PrefabResourceLoader", null, 0f, 0f, 0f).AddComponent<PrefabResourceLoader>();
			Make("EnemyContainer", null, 0f, 0f, 0f).AddComponent<EnemyContainerController>();
			BackgroundController background = Make("Background", null, -475.352f, -568.0799f, -799.067f).AddComponent<BackgroundController>();
			background.bgCamera = bgCamera.GetComponent<Camera>();
			// The three cumulative times start at zero.
			background.cumulativeTimeBgObject = new float[3];
			background.sakuraMaterial = new Material();
			background.snowMaterial = new Material();

			StageDataController stageDataController = Make("StageDataController", null, 0f, 0f, 0f).AddComponent<StageDataController>();
			// The stage controller shares the very component GameData holds, not a copy, so both
			// see the same stage data.
			stageDataController.stageDataList = gameData.stageDataList;
			// The index into this array is the enemy id, in the order MakeEnemies returns.
			stageDataController.enemyPrefabArray = MakeEnemies();

			SkillEffectController skillEffects = Make("SkillEffectController", null, 0f, 0f, 0f).AddComponent<SkillEffectController>();
			// Indexed in the order MakeSkillEffects returns.
			skillEffects.spSkillEffectPrefabArray = MakeSkillEffects();

			// These helpers only register prefabs under resource paths; nothing they create is
			// kept here.
			MakeEffects();
			MakeBackgrounds();
			MakeShopPrefabs();

			GameManager gameManager = Make("GameManager", null, 0f, 0f, 0f).AddComponent<GameManager>();
			gameManager.soundPoolObject = MakeSounds();
			gameManager.samuraiSpritePrefab = MakeHero();

			Make("ItemShop", null, 0f, 0f, 0f).AddComponent<ItemShop>();
			Make("TakeScreenshot", null, 0f, 0f, 0f).AddComponent<TakeScreenshot>();
			// The GUI comes last, once guiCamera, the atlas and the shop row prefabs exist.
			MakeGUI();

			Engine.EndLoading();
		}

		/// <summary>
		/// Reads dataDir/file whole and deserializes it. A missing file or bad JSON throws, and
		/// Build has no catch, so the build stops there.
		/// </summary>
		static T Load<T>(string dataDir, string file, JsonSerializerOptions options)
		{
			return JsonSerializer.Deserialize<T>(File.ReadAllText(System.IO.Path.Combine(dataDir, file)), options);
		}

		/// <summary>
		/// Only these layers meet: the hero's sword and the enemies' bodies, the enemies' weapons and
		/// the hero's body, the skills and the enemies' bodies.
		/// </summary>
		static void SetUpLayers()
		{
			// First every pair of the 32 layers is ignored, each layer with itself too; then only
			// the three pairs below are turned back on. The order matters: ignoring after enabling
			// would undo those three.
			for (int a = 0; a < 32; a++)
			{
				for (int b = 0; b < 32; b++)
				{
					Physics.IgnoreLayerCollision(a, b, true);
				}
			}
			// Each call covers the pair both ways, so hero weapon against enemy also covers enemy
			// against hero weapon.
			Physics.IgnoreLayerCollision(LAYER_HERO_WEAPON, LAYER_ENEMY, false);
			Physics.IgnoreLayerCollision(LAYER_ENEMY_WEAPON, LAYER_HERO, false);
			Physics.IgnoreLayerCollision(LAYER_SKILL, LAYER_ENEMY, false);
		}

		//---------------------------------------------------------------------
		// Building blocks

		static GameObject Make(string name, Transform parent, float x, float y, float z)
		{
			// A child takes its parent's layer when it is made, so a layer set on a parent later
			// does not reach children made earlier. Without a parent the layer stays 0.
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent;
				go.layer = parent.gameObject.layer;
			}
			// The position is local: relative to the parent when there is one, otherwise the world
			// position.
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>
		/// A prefab: an object outside play until it is cloned.
		/// </summary>
		static GameObject Prefab(string name, string resourcePath = null)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			// Without a path the prefab is reachable only through the returned reference, as with
			// the hero, Knight, Queen and the score row.
			if (resourcePath != null)
			{
				Resources.Register(resourcePath, go);
			}
			return go;
		}

		static exSpriteFont Label(Transform parent, string name, float x, float y, string text = "")
		{
			exSpriteFont label = Make(name, parent, x, y, 0f).AddComponent<exSpriteFont>();
			label.text = text;
			return label;
		}

		static exSprite Sprite(Transform parent, string name, float x, float y)
		{
			exSprite sprite = Make(name, parent, x, y, 0f).AddComponent<exSprite>();
			// Every sprite gets the shared weapon atlas, whatever it shows.
			sprite.atlas = weaponAtlas;
			return sprite;
		}

		static EX2D_Button Button(Transform parent, string name, float x, float y, GameObject callBack, float width = 160f, float height = 60f)
		{
			// The button takes its parent's layer through Make, so a menu's buttons land on the
			// menu's layer.
			GameObject go = Make(name, parent, x, y, 0f);
			// A button takes its panel's layer; one on a row prefab, outside any panel, the menus'.
			if (go.layer == 0)
			{
				go.layer = LAYER_GUI;
			}
			// The collider is centred on the button, 160 by 60 unless given, with depth 1.
			go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
			EX2D_Button button = go.AddComponent<EX2D_Button>();
			button.CallBackClass = callBack;
			// The method name is fixed here; the message popup's NextButton overwrites it after
			// this returns.
			button.MethodToInvoke = "OnButtonPressed";
			return button;
		}

		static BoxCollider Box(GameObject go, float centerY, float width, float height, bool enabled)
		{
			// The box is centred centerY above the object's origin. For example, centerY 60 and
			// height 120 span 0 to 120. Depth is always 20.
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, centerY, 0f);
			box.size = new Vector3(width, height, 20f);
			box.enabled = enabled;
			return box;
		}

		static ParticleSystem Particles(GameObject go, bool loop, float duration)
		{
			ParticleSystem particles = go.AddComponent<ParticleSystem>();
			particles.loop = loop;
			particles.duration = duration;
			return particles;
		}

		static iTweenPath Path(string name, params float[] xy)
		{
			// The path object is an inactive prefab, and its pathName equals the object's name.
			iTweenPath path = Prefab(name).AddComponent<iTweenPath>();
			path.pathName = name;
			// xy holds x, y pairs in order. An odd last value is dropped because the loop needs i
			// + 1 < length. KnightPath01's six numbers give three nodes: (137, -181.5), (0, -150),
			// (-190, -181.5).
			for (int i = 0; i + 1 < xy.Length; i += 2)
			{
				path.nodes.Add(new Vector3(xy[i], xy[i + 1], 0f));
			}
			return path;
		}

		//---------------------------------------------------------------------
		// Characters

		/// <summary>
		/// Body collider and numbers on the root, bones "weapon" (with its collider) and "head"
		/// below, and the clips of the Animation that SmoothMoves plays.
		/// </summary>
		static T Character<T>(GameObject go, int layer, int weaponLayer, float weaponX, string[] clips, float[] lengths) where T : CharacterWrapperAbstract
		{
			// The root takes the body layer; the weapon child gets its own layer below.
			go.layer = layer;
			Animation animation = go.AddComponent<Animation>();
			// clips and lengths are parallel arrays, so lengths needs at least as many entries as
			// clips or indexing throws. Only "idle" and "defend" loop; the rest play once.
			for (int i = 0; i < clips.Length; i++)
			{
				animation.AddClip(clips[i], lengths[i], clips[i] == "idle" || clips[i] == "defend" ? WrapMode.Loop : WrapMode.Once);
			}
			// "idle" is the default clip, so every clip list passed here starts with it.
			animation.clip = "idle";
			BoneAnimation bones = go.AddComponent<BoneAnimation>();
			CharacterStatus status = go.AddComponent<CharacterStatus>();
			// The body box is 60 wide and spans 0 to 120 above the root, enabled from the start.
			// The weapon box is 80 high and centred at 60, and it starts disabled.
			Box(go, 60f, 60f, 120f, true);
			GameObject weapon = Make("weapon", go.transform, weaponX, 0f, 0f);
			weapon.layer = weaponLayer;
			Box(weapon, 60f, 60f, 80f, false);
			// The head bone sits at 110, near the top of the 120 high body box.
			Make("head", go.transform, 0f, 110f, 0f);
			T wrapper = go.AddComponent<T>();
			wrapper.characterAnimation = bones;
			wrapper.characterStatus = status;
			// Status and wrapper point at each other.
			status.character = wrapper;
			return wrapper;
		}

		static void Trigger(BoneAnimation bones, string clip, string bone, int frame)
		{
			UserTriggerEvent trigger = new UserTriggerEvent();
			trigger.animationName = clip;
			trigger.boneName = bone;
			trigger.frame = frame;
			bones.userTriggers.Add(trigger);
		}

		static void Stats(CharacterWrapperAbstract c, int hp, float speed, int attack, int money)
		{
			c.characterStatus.hp = hp;
			c.characterStatus.speed = speed;
			c.characterStatus.attack = attack;
			c.characterStatus.money = money;
		}

		static GameObject MakeHero()
		{
			// The hero has no resource path; GameManager gets this reference instead.
			GameObject hero = Prefab("Samurai");
			SamuraiWrapper samurai = Character<SamuraiWrapper>(hero, LAYER_HERO, LAYER_HERO_WEAPON, 80f,
				new[] { "idle", "attackup", "attackdown", "defend", "attackmagic" }, new[] { 1f, 0.4f, 0.4f, 1f, 0.6f });
			// Only the hero gets CharacterMotion.
			hero.AddComponent<CharacterMotion>();
			BoneAnimation bones = samurai.characterAnimation;
			foreach (string clip in new[] { "attackup", "attackdown" })
			{
				// The body is out of reach from frame 1 to 10 of a swing; the sword cuts from frame 3.
				Trigger(bones, clip, "Body", 1);
				Trigger(bones, clip, "weapon", 3);
				Trigger(bones, clip, "Body", 10);
			}
			// The magic attack has the same pair of body triggers, at frames 1 and 16, and no
			// weapon trigger.
			Trigger(bones, "attackmagic", "Body", 1);
			Trigger(bones, "attackmagic", "Body", 16);
			// Nine swaps, one per name, each replacing "katana", including "katana" itself.
			// Session reads the swap in use from the bone animation's replaced textures under
			// "weapon".
			foreach (string sprite in SWORD_SPRITES)
			{
				TextureSearchReplace texture = new TextureSearchReplace();
				texture.searchTexture = "katana";
				texture.replaceTexture = sprite;
				samurai.textureSearchReplaceList.Add(texture);
			}
			return hero;
		}

		static GameObject Enemy<T>(string name, int hp, float speed, int attack, int money, float attackLength) where T : CharacterWrapperAbstract
		{
			// Each enemy is registered as "Prefabs/Characters/" plus its name, such as
			// "Prefabs/Characters/Oni", matching the names the Queen lists.
			GameObject go = Prefab(name, "Prefabs/Characters/" + name);
			T enemy = Character<T>(go, LAYER_ENEMY, LAYER_ENEMY_WEAPON, -50f,
				new[] { "idle", "attack", "dead" }, new[] { 1f, attackLength, 0.5f });
			// Every common enemy uses the same frames: the weapon triggers at frame 6 of "attack",
			// the head at frame 10 of "dead".
			Trigger(enemy.characterAnimation, "attack", "weapon", 6);
			Trigger(enemy.characterAnimation, "dead", "head", 10);
			Stats(enemy, hp, speed, attack, money);
			return go;
		}

		/// <summary>
		/// By the stages' enemy and boss ids.
		/// </summary>
		static GameObject[] MakeEnemies()
		{
			// Knight and Queen get no resource path; only the returned array holds them.
			GameObject knight = Prefab("Knight");
			KnightWrapper knightWrapper = Character<KnightWrapper>(knight, LAYER_ENEMY, LAYER_ENEMY_WEAPON, -60f,
				new[] { "idle", "attack", "attack2", "attack3", "back2pos", "dead" }, new[] { 1f, 1.2f, 1.5f, 1f, 0.5f, 1f });
			// The sword comes down as the one second move ends; the way back starts after it.
			Trigger(knightWrapper.characterAnimation, "attack", "weapon", 24);
			Trigger(knightWrapper.characterAnimation, "attack", "Body", 30);
			Trigger(knightWrapper.characterAnimation, "attack2", "weapon", 27);
			Trigger(knightWrapper.characterAnimation, "attack2", "Body", 35);
			Trigger(knightWrapper.characterAnimation, "dead", "head", 20);
			Stats(knightWrapper, 15, 0f, 1, 300);
			// Both attacks end where the way back, KnightPath01 reversed, begins.
			knightWrapper.pathsPrefabs = new[] {
				Path("KnightPath01", 137f, -181.5f, 0f, -150f, -190f, -181.5f),
				Path("KnightPath02", 137f, -181.5f, 0f, 60f, -190f, -181.5f) };

			GameObject queen = Prefab("Queen");
			QueenWrapper queenWrapper = Character<QueenWrapper>(queen, LAYER_ENEMY, LAYER_ENEMY_WEAPON, -60f,
				new[] { "idle", "attack", "attack2", "back2pos", "dead" }, new[] { 1f, 1f, 1f, 0.5f, 1f });
			// Only "attack2" gets a weapon trigger; the Queen's "attack" has none.
			Trigger(queenWrapper.characterAnimation, "attack2", "weapon", 10);
			Trigger(queenWrapper.characterAnimation, "dead", "head", 20);
			Stats(queenWrapper, 30, 0f, 1, 500);
			// These are the five names Enemy registers below, so each one resolves to
			// "Prefabs/Characters/" plus the name.
			queenWrapper.enemyPrefabName = new[] { "Shinobi", "Kunoichi", "Oni", "Fox", "Pony" };
			// The dash runs off the left of the screen; the way back comes in from the right.
			queenWrapper.pathsPrefabs = new[] {
				Path("QueenAttack2", 150f, -224f, -300f, -224f, -800f, -224f),
				Path("QueenAttack2_2", 600f, -224f, 150f, -224f) };

			// The butterfly is registered by path but left out of the returned array, so no enemy
			// id reaches it.
			GameObject butterfly = Prefab("ButterflyPrefab", "Prefabs/Characters/ButterflyPrefab");
			ButterflyWrapper butterflyWrapper = Character<ButterflyWrapper>(butterfly, LAYER_ENEMY, LAYER_ENEMY_WEAPON, 0f,
				new[] { "idle", "attack", "dead" }, new[] { 1f, 0.5f, 0.5f });
			// Overrides the Once that Character gave to "attack".
			butterflyWrapper.characterAnimation.animation["attack"].wrapMode = WrapMode.Loop;
			Trigger(butterflyWrapper.characterAnimation, "attack", "weapon", 3);
			Stats(butterflyWrapper, 1, 0f, 1, 5);
			// The first path has four nodes and the second three, both starting at x 137.
			butterflyWrapper.pathsPrefabs = new[] {
				Path("ButterflyPath01", 137f, 0f, -100f, -100f, -300f, -160f, -700f, -120f),
				Path("ButterflyPath02", 137f, 100f, -200f, -140f, -700f, 0f) };

			// The index is the id: 0 Shinobi, 1 Kunoichi, 2 Oni, 3 Fox, 4 Pony, 5 Knight, 6 Queen.
			// Inserting an entry shifts every later id.
			return new[] {
				Enemy<ShinobiWrapper>("Shinobi", 1, 80f, 1, 10, 0.6f),
				Enemy<KunoichiWrapper>("Kunoichi", 1, 100f, 1, 15, 0.5f),
				Enemy<OniWrapper>("Oni", 3, 60f, 2, 30, 0.8f),
				Enemy<FoxWrapper>("Fox", 1, 180f, 1, 20, 0.5f),
				Enemy<PonyWrapper>("Pony", 2, 120f, 1, 25, 0.6f),
				knight,
				queen };
		}

		//---------------------------------------------------------------------
		// Effects

		/// <summary>
		/// By SkillEffectController's EFFECTTYPE_ values.
		/// </summary>
		static GameObject[] MakeSkillEffects()
		{
			// Explosion plays its particles once over 1 second and is removed by
			// ShurikenAutoDestroy; Lightening gets a TimeDestroy of 1.
			GameObject explosion = SkillEffect("Explosion", false, true);
			Particles(explosion, false, 1f);
			explosion.AddComponent<ShurikenAutoDestroy>();
			GameObject lightening = SkillEffect("Lightening", false, true);
			lightening.AddComponent<TimeDestroy>().destroyTime = 1f;
			// Index order: 0 Explosion, 1 FireBall, 2 Water, 3 Lightening, 4 Meteor, 5 Heal, 6
			// Paralyze. Heal and Paralyze are bare prefabs with no collider, no SkillDamage and
			// the default layer.
			return new[] {
				explosion,
				SkillEffect("FireBall", true, true),
				SkillEffect("Water", true, true),
				lightening,
				SkillEffect("Meteor", true, false),
				Prefab("Heal"),
				Prefab("Paralyze") };
		}

		static GameObject SkillEffect(string name, bool moving, bool initialForce)
		{
			GameObject go = Prefab(name);
			// The skill layer meets only enemy bodies, as set in SetUpLayers.
			go.layer = LAYER_SKILL;
			Box(go, 0f, 80f, 120f, true);
			go.AddComponent<SkillDamage>();
			// Only moving effects get a Rigidbody and MovingSkillMotion. Meteor moves without the
			// initial force.
			if (moving)
			{
				go.AddComponent<Rigidbody>();
				go.AddComponent<MovingSkillMotion>().enableInitialForce = initialForce;
			}
			return go;
		}

		static void MakeEffects()
		{
			GameObject blood = Prefab("BloodEffect", "Prefabs/Effects/BloodEffect");
			blood.AddComponent<exSprite>();
			// BloodEffect's animation is the exSpriteAnimation added to the same object.
			blood.AddComponent<BloodEffect>().bloodAnimation = blood.AddComponent<exSpriteAnimation>();
			Prefab("BloodScreenEffect", "Prefabs/Effects/BloodScreenEffect").AddComponent<BloodScreenEffect>();
			// "MgicRuneEffect" is spelled this way in both the name and the path, and a lookup
			// must use the same spelling.
			Prefab("MgicRuneEffect", "Prefabs/Effects/MgicRuneEffect").AddComponent<MagicRuneEffect>();
			Particles(Prefab("WalkSmoke", "Prefabs/Effects/WalkSmoke"), true, 1f);
			Particles(Prefab("particle", "Prefabs/Effects/particle"), false, 0.5f).gameObject.AddComponent<ShurikenAutoDestroy>();
			Prefab("SpGaugeMaxEffect", "Prefabs/Effects/SpGaugeMaxEffect");
			Prefab("QueenAttack2Effect", "Prefabs/Effects/QueenAttack2Effect");
			// Nine sword effect prefabs. For example, "Fire" with "" gives "FireSwordEffect", and
			// with "2" gives "FireSwordEffect2".
			foreach (string element in new[] { "Fire", "Water", "Lightening" })
			{
				foreach (string form in new[] { "", "2", "3" })
				{
					string name = element + "SwordEffect" + form;
					Particles(Prefab(name, "Prefabs/Effects/" + name), true, 1f);
				}
			}
		}

		static void MakeBackgrounds()
		{
			// Makes background01 to background08. The "0" is literal, so an i of 10 would give
			// "background010".
			for (int i = 1; i <= 8; i++)
			{
				string name = "background0" + i;
				GameObject background = Prefab(name, BackgroundController.BGPARTSPATH + name);
				// Each background holds a Cloud 200 up that moves at half speed.
				Make("Cloud", background.transform, 0f, 200f, 0f).AddComponent<BackgroundObject>().speedMultiplier = 0.5f;
			}
			Particles(Prefab("Dust", "Prefabs/Dust"), true, 1f);
			Particles(Prefab("sakuraParticles", "Prefabs/Backgrounds/sakuraParticles"), true, 5f);
		}

		static SoundPool MakeSounds()
		{
			SoundPool pool = Make("SoundPool", null, 0f, 0f, 0f).AddComponent<SoundPool>();
			// Sound effects get no path and do not loop; the BGMs are registered under
			// "Prefabs/Sounds/" and loop.
			pool.Sounds = Sounds(new[] { "Change1", "Baku01", "Baku02" }, null);
			pool.BGMs = Sounds(new[] { "TitleBGM", "StgBGM1", "StgBGM2", "StgBGM3" }, "Prefabs/Sounds/");
			// Empty rather than null, so there are no loop sound effects.
			pool.LoopSEs = new SoundPool.SoundKeyValuePair[0];
			return pool;
		}

		static SoundPool.SoundKeyValuePair[] Sounds(string[] names, string resourceFolder)
		{
			SoundPool.SoundKeyValuePair[] pairs = new SoundPool.SoundKeyValuePair[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				pairs[i] = new SoundPool.SoundKeyValuePair();
				pairs[i].ID = names[i];
				pairs[i].Object = Prefab(names[i], resourceFolder == null ? null : resourceFolder + names[i]);
				// Looping follows the folder: it is true only for the sounds that have one, which
				// are the BGMs.
				pairs[i].Object.AddComponent<AudioSource>().loop = resourceFolder != null;
			}
			return pairs;
		}

		//---------------------------------------------------------------------
		// Shop rows

		static void MakeShopPrefabs()
		{
			// The row prefab's layer stays 0, so its labels sit on 0 while BuyButton is moved to
			// LAYER_GUI by Button. The row's callback is null.
			GameObject row = Prefab("WeaponListItemPrefab", "Prefabs/WeaponListItemPrefab");
			WeaponListItem item = row.AddComponent<WeaponListItem>();
			item.weaponAtlas = weaponAtlas;
			item.weaponTitle = Label(row.transform, "WeaponTitle", -107f, 45f);
			item.priceTitle = Label(row.transform, "PriceTitle", -29f, -2f, "Price");
			item.priceValue = Label(row.transform, "PriceValue", 60f, -2f);
			// WeaponInfo holds the level, attack, speed and HP labels under one object.
			item.weaponInfo = Make("WeaponInfo", row.transform, 0f, 0f, 0f);
			item.levelValue = Label(item.weaponInfo.transform, "Level", 100f, 45f);
			item.atkValue = Label(item.weaponInfo.transform, "Attack", 100f, 15f);
			item.spdValue = Label(item.weaponInfo.transform, "Speed", 100f, -15f);
			item.hpValue = Label(item.weaponInfo.transform, "HP", 100f, -45f);
			item.buyButton = Button(row.transform, "BuyButton", 320f, -20f, null).gameObject;
			// ButtonWord is a child of the button, at its centre.
			item.buttonWord = Label(item.buyButton.transform, "ButtonWord", 0f, 0f, "Buy");

			// Four shop icons and three weapon items, each a bare sprite registered under
			// "Prefabs/ShopItems/".
			foreach (string icon in new[] { "Koban1000", "Koban2000", "Koban5000", "AdRemoverIcon" })
			{
				Prefab(icon, "Prefabs/ShopItems/" + icon).AddComponent<exSprite>();
			}
			foreach (string weapon in new[] { "Kagemitsu", "Masamune", "Mikadukimaru" })
			{
				Prefab("ShopItem_" + weapon, "Prefabs/ShopItems/ShopItem_" + weapon).AddComponent<exSprite>();
			}

			GameObject levelRow = Prefab("WeaponShopItem", "Prefabs/ShopItems/WeaponShopItem");
			ItemShopItem shopItem = levelRow.AddComponent<ItemShopItem>();
			shopItem.weaponAtlas = weaponAtlas;
			shopItem.levelVal = Label(levelRow.transform, "Level", -300f, 40f);
			shopItem.attackVal = Label(levelRow.transform, "Attack", -100f, 40f);
			shopItem.speedVal = Label(levelRow.transform, "Speed", 0f, 40f);
			shopItem.specialVal = Label(levelRow.transform, "Special", -100f, -10f);
			shopItem.costVal = Label(levelRow.transform, "Cost", 150f, 40f);
			// The weapon image and the no-weapon image sit at the same point.
			shopItem.weaponImg = Sprite(levelRow.transform, "WeaponImage", -380f, 0f);
			shopItem.noneWpnImg = Sprite(levelRow.transform, "NoWeaponImage", -380f, 0f);
			shopItem.buyButton = Button(levelRow.transform, "BuyButton", 320f, 0f, null);
		}

		//---------------------------------------------------------------------
		// GUI

		static T Menu<T>(string name, Transform parent, GameManager.Mode mode, int layer = LAYER_GUI) where T : EX2D_GUIController
		{
			GameObject go = Make(name, parent, 0f, 0f, 0f);
			// The layer is set before any child is made, so buttons and labels added afterwards
			// take it. The mask follows from it: LAYER_GUI gives 1 << 10 = 1024.
			go.layer = layer;
			T menu = go.AddComponent<T>();
			menu.GUICamera = guiCamera;
			menu.GUILayerMask = 1 << layer;
			// Each panel is tied to one GameManager mode, either MENU or GAME.
			menu.enabledMode = mode;
			return menu;
		}

		/// <summary>
		/// The list scrolls up from where its clipping area starts.
		/// </summary>
		static ShopItemScroller Scroller(Transform menu, out exClipping clippingArea)
		{
			// The clipping area sits 200 up in the menu, and the list container starts at its
			// origin.
			clippingArea = Make("ClippingArea", menu, 0f, 200f, 0f).AddComponent<exClipping>();
			return Make("WeaponListContainer", clippingArea.transform, 0f, 0f, 0f).AddComponent<ShopItemScroller>();
		}

		/// <summary>
		/// The title at the back, the other menus in front of it (help opens over it), popups in
		/// front of the menus, the confirmation popup in front of all.
		/// </summary>
		static void MakeGUI()
		{
			Transform gui = Make("GUI", null, 0f, 0f, 0f).transform;
			// The GUI root is on LAYER_GUI, and the four holders inherit it through Make.
			gui.gameObject.layer = LAYER_GUI;
			GUIManager manager = gui.gameObject.AddComponent<GUIManager>();
			// Menus sit at zero under their holder, which sets how near the camera they are.
			Transform back = Make("Back", gui, 0f, 0f, 0f).transform;
			// The holders at z -5, -10 and -20 are nearer the GUI camera at -100 than Back at 0.
			Transform menus = Make("Menus", gui, 0f, 0f, -5f).transform;
			Transform popups = Make("Popups", gui, 0f, 0f, -10f).transform;
			Transform front = Make("Front", gui, 0f, 0f, -20f).transform;
			const GameManager.Mode MENU = GameManager.Mode.Menu;
			const GameManager.Mode GAME = GameManager.Mode.Game;

			Menu_Title title = Menu<Menu_Title>("Menu_Title", back, MENU);
			Button(title.transform, "StartButton", 0f, 40f, title.gameObject);
			Button(title.transform, "ShopButton", 0f, -40f, title.gameObject);
			Button(title.transform, "ScoreButton", 0f, -120f, title.gameObject);
			Button(title.transform, "HelpButton", 0f, -200f, title.gameObject);
			// The BGM and SE buttons are 100 wide. Each icon sprite is a child of its button, and
			// the menu keeps the sprite's object, not the button.
			title.bgmDisableIcon = Sprite(Button(title.transform, "BgmButton", -380f, -260f, title.gameObject, 100f).transform, "BgmDisableIcon", 0f, 0f).gameObject;
			title.seDisableIcon = Sprite(Button(title.transform, "SeButton", -250f, -260f, title.gameObject, 100f).transform, "SeDisableIcon", 0f, 0f).gameObject;

			Menu_Shop shop = Menu<Menu_Shop>("Menu_Shop", menus, MENU);
			// The out argument writes the clipping area straight into the menu's field.
			shop.weaponListContainer = Scroller(shop.transform, out shop.clippingArea);
			shop.currentMoneyText = Label(shop.transform, "MoneyText", 300f, 280f);
			Button(shop.transform, "BackButton", -380f, 280f, shop.gameObject);

			Menu_BuyWeapon buyWeapon = Menu<Menu_BuyWeapon>("Menu_BuyWeapon", menus, MENU);
			buyWeapon.weaponListContainer = Scroller(buyWeapon.transform, out buyWeapon.clippingArea);
			buyWeapon.currentMoneyText = Label(buyWeapon.transform, "MoneyText", 300f, 280f);
			// The menu keeps only the Back button's collider.
			buyWeapon.backButtonCollider = Button(buyWeapon.transform, "BackButton", -380f, 280f, buyWeapon.gameObject).GetComponent<BoxCollider>();

			Menu_Score score = Menu<Menu_Score>("Menu_Score", menus, MENU);
			score.scoreComboContainer = Make("ScoreComboContainer", score.transform, 0f, 200f, 0f);
			Button(score.transform, "BackButton", -380f, 280f, score.gameObject);
			// The score row has no resource path, and the menu keeps only its component. The row's
			// TwitterButton has a null callback and lands on LAYER_GUI.
			GameObject scoreRow = Prefab("ScoreComboListItem");
			score.scoreComboListItemPrefab = scoreRow.AddComponent<ScoreComboListItem>();
			score.scoreComboListItemPrefab.idText = Label(scoreRow.transform, "Rank", -300f, 0f);
			score.scoreComboListItemPrefab.scoreText = Label(scoreRow.transform, "Score", -100f, 0f);
			score.scoreComboListItemPrefab.comboText = Label(scoreRow.transform, "Combo", 100f, 0f);
			score.scoreComboListItemPrefab.twitterButton = Button(scoreRow.transform, "TwitterButton", 300f, 0f, null, 80f, 30f);

			Menu_Help help = Menu<Menu_Help>("Menu_Help", menus, MENU);
			Button(help.transform, "BackButton", -380f, 280f, help.gameObject);
			// Help keeps only ControlButton's object.
			help.button = Button(help.transform, "ControlButton", 0f, 120f, help.gameObject).gameObject;
			Button(help.transform, "SpAttackButton", 0f, 40f, help.gameObject);
			Button(help.transform, "ElementButton", 0f, -40f, help.gameObject);
			Button(help.transform, "CreditButton", 0f, -120f, help.gameObject);

			Menu_Control control = Menu<Menu_Control>("Menu_Control", menus, MENU);
			Button(control.transform, "BackButton", -380f, 280f, control.gameObject);
			// Four page labels at the same point, listed in the same order as Help's four page
			// buttons.
			control.helpArray = new[] {
				Label(control.transform, "ControlPage", 0f, 0f, "Tap the upper half to slash high, the lower half to slash low.\nHold a finger down to defend.").gameObject,
				Label(control.transform, "SpAttackPage", 0f, 0f, "Kills fill the special gauge.\nWhen it is full, flick upward to unleash your sword's skill.").gameObject,
				Label(control.transform, "ElementPage", 0f, 0f, "Water beats fire, lightning beats water, fire beats lightning.\nThe right sword does double damage, the wrong one half.").gameObject,
				Label(control.transform, "CreditPage", 0f, 0f, "Made with Unity, ex2D, SmoothMoves and iTween.").gameObject };

			// The result and ending menus sit under Menus but are tied to GAME mode.
			Menu_GameOverAndClear result = Menu<Menu_GameOverAndClear>("Menu_GameOverAndClear", menus, GAME);
			result.gameOverOrStageClearText = Label(result.transform, "Title", 0f, 200f);
			result.killedText = Label(result.transform, "Killed", 100f, 100f);
			result.bountyText = Label(result.transform, "Bounty", 100f, 50f);
			result.bonusText = Label(result.transform, "Bonus", 100f, 0f);
			result.goldText = Label(result.transform, "Gold", 100f, -50f);
			result.noMissObject = Sprite(result.transform, "NoDamageBadge", -250f, 100f).gameObject;
			// The button is kept as its EX2D_Button, and ButtonText is its child.
			result.button = Button(result.transform, "Button", 0f, -180f, result.gameObject);
			result.buttonText = Label(result.button.transform, "ButtonText", 0f, 0f);
			result.twitterButton = Button(result.transform, "TwitterButton", 300f, -180f, result.gameObject, 100f);

			Menu_Ending ending = Menu<Menu_Ending>("Menu_Ending", menus, GAME);
			// The images and messages follow the same index order: dead, normal, true.
			ending.endingImgs = new[] {
				Sprite(ending.transform, "DeadEndImage", 0f, 100f),
				Sprite(ending.transform, "NormalEndImage", 0f, 100f),
				Sprite(ending.transform, "TrueEndImage", 0f, 100f) };
			ending.endingMsgs = new[] {
				Label(ending.transform, "DeadEndMessage", -150f, 0f, "Her journey ends here.").gameObject,
				Label(ending.transform, "NormalEndMessage", -150f, -300f, "The queen has fallen, but shadows slipped past the blade.\nThe castle is quiet, not yet at peace.").gameObject,
				Label(ending.transform, "TrueEndMessage", -150f, -300f, "The queen has fallen and not one shadow escaped.\nDawn rises over the castle at last.").gameObject };
			ending.button = Button(ending.transform, "Button", 0f, -250f, ending.gameObject).gameObject;

			// The popups are tied to GAME mode, except Popup_Common, which is tied to MENU and
			// sits under Front.
			Popup_Help helpPopup = Menu<Popup_Help>("Popup_Help", popups, GAME);
			Label(helpPopup.transform, "HelpText", 0f, 100f, "Tap to slash, hold to defend, flick up for your special attack.");
			Button(helpPopup.transform, "StartButton", 0f, -150f, helpPopup.gameObject);

			Popup_Pause pause = Menu<Popup_Pause>("Popup_Pause", popups, GAME);
			Button(pause.transform, "ResumeButton", 0f, 40f, pause.gameObject);
			Button(pause.transform, "Back2TitleButton", 0f, -40f, pause.gameObject);

			Popup_Common common = Menu<Popup_Common>("Popup_Common", front, MENU);
			common.commonText = Label(common.transform, "CommonText", 0f, 60f);
			common.okButton = Button(common.transform, "OKButton", -100f, -60f, common.gameObject).gameObject;
			common.cancelButton = Button(common.transform, "CancelButton", 100f, -60f, common.gameObject).gameObject;
			// The confirmation popup shares the buy menu's scroller object.
			common.scroller = buyWeapon.weaponListContainer;

			Popup_Message message = Menu<Popup_Message>("Popup_Message", popups, GAME);
			message.msgBg = Make("MessageFrame", message.transform, 0f, 100f, 0f).AddComponent<exSpriteBorder>();
			message.messageText = Label(message.transform, "MessageText", 0f, 100f);
			// An 800 by 200 button that calls OnMsgButtonPressed. This must be set after Button,
			// which writes OnButtonPressed.
			Button(message.transform, "NextButton", 0f, -200f, message.gameObject, 800f, 200f).MethodToInvoke = "OnMsgButtonPressed";

			// The game UI sits under Back at z 0, on its own layer, so its mask of 65536 covers
			// only its own Pause and Change buttons.
			GameMainUiController gameUI = Menu<GameMainUiController>("GameMain", back, GAME, LAYER_GAME_UI);
			gameUI.moneyText = Label(gameUI.transform, "MoneyText", 380f, 280f, "0");
			gameUI.hpText = Label(gameUI.transform, "HpText", -380f, 280f);
			gameUI.comboText = Label(gameUI.transform, "ComboText", 300f, 150f, "Combo");
			// ComboPop lasts 0.3 seconds and plays once. With playAutomatically off, it plays only
			// when started.
			gameUI.comboText.gameObject.AddComponent<Animation>().AddClip("ComboPop", 0.3f, WrapMode.Once);
			gameUI.comboText.animation.clip = "ComboPop";
			gameUI.comboText.animation.playAutomatically = false;
			gameUI.comboValue = Label(gameUI.comboText.transform, "ComboValue", 0f, -40f);
			// Two clipping areas: stage progress at the top, the special gauge at the bottom.
			gameUI.stageProgressClip = Make("StageProgress", gameUI.transform, 0f, 280f, 0f).AddComponent<exClipping>();
			gameUI.spSkillProgressClip = Make("SpGauge", gameUI.transform, 0f, -280f, 0f).AddComponent<exClipping>();
			Button(gameUI.transform, "PauseButton", 430f, 220f, gameUI.gameObject, 80f);
			Button(gameUI.transform, "ChangeButton", -400f, -260f, gameUI.gameObject, 120f);

			// Session.Screen lists panels in this order, then the popups, then GameMain.
			// Session.GuiCamera reads index 0; that works for any menu here, since Menu gives each
			// one the same camera.
			manager.MenuList = new[] { title.gameObject, shop.gameObject, buyWeapon.gameObject, score.gameObject, help.gameObject, control.gameObject, result.gameObject, ending.gameObject };
			manager.PopupList = new[] { helpPopup.gameObject, pause.gameObject, common.gameObject, message.gameObject };
			manager.GameMain = gameUI.gameObject;
			// The title menu is also MenuList[0].
			manager.TitleMenu = title.gameObject;
		}
	}
}
