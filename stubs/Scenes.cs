// Stands in for the Unity project's scene and prefab files, which are not written: what the engine
// would load, built in code. Art and sound are blank placeholders, named Sprites and AudioClips.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	static GameObject Make(string name, GameObject parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}
	static Sprite Art(string name) { return new Sprite { name = name }; }
	static GameObject Drawn(string name, string sprite, GameObject parent = null) {
		GameObject go = Make(name, parent);
		go.AddComponent<SpriteRenderer>().sprite = Art(sprite);
		return go;
	}
	static AudioClip Sound(string name) { return new AudioClip { name = name }; }
	static AnimationClip Clip(string name, float length, string eventName = null) {
		return new AnimationClip { name = name, length = length, eventName = eventName };
	}

	/// <summary>
	/// An unknown scene name builds nothing, so Engine.Load leaves an empty scene; Unity instead
	/// keeps the current scene and logs an error for a scene that is not in the build.
	/// </summary>
	public static void Build(string scene) {
		if (scene == "menu") Menu();
		else if (scene == "level") Level();
	}

	static void Menu() {
		MenuManager manager = Make("MenuManager").AddComponent<MenuManager>();
		Make("Play").AddComponent<Button>().onClick = manager.StartNewGame;
		Make("Authors").AddComponent<Button>().onClick = manager.ChangeAuthors;
		Make("Exit").AddComponent<Button>().onClick = manager.Exit;
		Make("Back", Make("AuthorsMenu")).AddComponent<Button>().onClick = manager.ChangeAuthors;
	}

	static void Level() {
		GameObject managerObject = Make("GameManager");
		GameObject[] rows = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			rows[i] = Drawn("row" + (i + 1), "row", managerObject);
			rows[i].transform.position = new Vector3(-4, 1.5f - i);
			rows[i].AddComponent<Row>();
			rows[i].AddComponent<BoxCollider2D>();
		}
		GameManager manager = managerObject.AddComponent<GameManager>();
		manager.rows = rows;
		manager.timer = 10;
		manager.damageToZabikuch = 1;
		manager.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		manager.bounce = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		MusicManager music = managerObject.AddComponent<MusicManager>();
		music.deathSound = Sound("death");
		music.attacks = new[] { Sound("attack1"), Sound("attack2") };
		music.run = new[] { Sound("run") };
		music.win = Sound("win");
		music.loose = Sound("lose");
		music.eatPizza = Sound("eat");
		managerObject.AddComponent<AudioSource>();

		GameObject creature = Make("Zabikuch");
		ZabikuchController controller = creature.AddComponent<ZabikuchController>();
		creature.AddComponent<ZabikuchAnimationController>();
		Mouth mouth = creature.AddComponent<Mouth>();
		Animator animator = Drawn("body", "zabikuch", creature).AddComponent<Animator>();
		animator.clip = Clip("idle", 1);
		animator.triggers["spit"] = Clip("spit", 0.3f);
		animator.triggers["capture"] = Clip("capture", 0.3f);
		controller.tongue = Drawn("tongue", "tongue", creature);
		controller.tongue.transform.localScale = new Vector3(0, 0);
		controller.audioSpit = Sound("spit");
		controller.audioCollect = Sound("collect");
		mouth.paladin = Art("paladin");
		mouth.kouzelnik = Art("kouzelnik");
		mouth.babka = Art("babka");
		mouth.arrayOfMouth = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			mouth.arrayOfMouth[i] = Make("mouth" + (i + 1));
			mouth.arrayOfMouth[i].AddComponent<Image>();
		}

		Make("TimerUI").AddComponent<Text>();
		Make("round").AddComponent<Text>();
		GameObject intro = Make("intro");
		intro.AddComponent<Image>().sprite = Art("intro");
		intro.AddComponent<SwitchCutscene>();
		Animator cutscene = intro.AddComponent<Animator>();
		cutscene.clip = Clip("cutscene", 5, "CallNewGame");
		cutscene.triggers["switch"] = Clip("switch", 0.5f, "CallNewGame");
		Make("dead").AddComponent<Image>().sprite = Art("dead");
		Make("winEnd").AddComponent<Image>().sprite = Art("win");
	}

	// The Resources folder: one hero and one enemy per Type (rock, paper, scissors, in that order).
	public static void Prefabs() {
		string[] heroes = { "paladin", "kouzelnik", "babka" };
		for (int i = 0; i < 3; i++) {
			GameObject hero = Make(heroes[i]);
			hero.AddComponent<HeroController>().type = (Type)i;
			Drawn("sprite", heroes[i], hero).AddComponent<HeroAnimationController>();
			Resources.prefabs["heroes/" + heroes[i]] = hero;

			GameObject enemy = Make("enemy " + (Type)i);
			enemy.AddComponent<EnemyController>().type = (Type)i;
			Drawn("sprite", "enemy " + (Type)i, enemy).AddComponent<EnemyAnimationController>();
			Resources.prefabs["enemies/" + (Type)i] = enemy;
		}
		GameObject item = Drawn("Item", "item");
		item.tag = "Item";
		item.AddComponent<ItemScript>().itemSprites = new[] { Art("pizza") };
		Resources.prefabs["Item"] = item;
		GameObject lifeCounter = Make("lifeCounter");
		lifeCounter.AddComponent<TextMesh>();
		lifeCounter.AddComponent<MeshRenderer>();
		Resources.prefabs["lifeCounter"] = lifeCounter;
		Resources.prefabs["bubble"] = Drawn("bubble", "bubble");
		Resources.prefabs["halo"] = Drawn("halo", "halo");
		GameObject death = Drawn("Death Animation", "death");
		death.AddComponent<SelfDestruct>();
		death.AddComponent<Animator>().clip = Clip("death", 0.5f, "SelfDestroy");
		Resources.prefabs["Death Animation"] = death;
	}
}
