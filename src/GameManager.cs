/*
 * Runs the battle as a timed state machine. Start waits 1.5 s and enters newGame; from there
 * NewGame starts rounds. A round spawns 2–4 enemies and gives the player a timed turn, then
 * resolves each row in the encounter phase. Decision heals Zabikuch and starts another turn. Every
 * phase hop goes through PhaseChanger, usually after JustWait's 1.5 s delay. Shared state is
 * gameState plus each Row's hero and enemy slots; when an encounter phase finds every enemy slot
 * empty, a wave is used, and when none remain the game is won.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// First instance to wake keeps the singleton and duplicates destroy their own GameObject;
	/// animation controllers read the curves through it in their Awake.
	/// </summary>
	public static GameManager instance = null;
	public GameStates gameState;
	/// <summary>
	/// Length of the players' turn in seconds, waited out by PlayersTurnTimer and counted down on
	/// screen by Update.
	/// </summary>
	public float timer;

	private float startOfThePlayersPhase;

	public GameObject[] rows;

	/// <summary>
	/// Damage dealt to Zabikuch when an enemy occupies a row that has no hero.
	/// </summary>
	public int damageToZabikuch;
	public int maxWaves;

	public GameObject waveText;

	Object[] enemies;
	GameObject itemPrefab;

	GameObject timerUI;

	bool goForward;

	/// <summary>
	/// The type winner takes weakDamage and the loser takes strongDamage; both take weakDamage on a
	/// tie.
	/// </summary>
	public int strongDamage = 3;
	public int weakDamage = 1;

	public GameObject intro;
	public GameObject deadPicture;
	public GameObject win;

	[Header("ANIMATION CURVES")]
	public AnimationCurve curve = new AnimationCurve();
	public AnimationCurve bounce = new AnimationCurve();

	void Awake () {
		if (instance == null) { instance = this; }
		else if (instance != this) { Destroy(gameObject); }
	}
	void Start () {
		// Every asset in the Resources "enemies" folder becomes a spawn candidate and is cast to
		// GameObject in SpawnEnemies.
		enemies = Resources.LoadAll("enemies");

		itemPrefab = Resources.Load("Item") as GameObject;

		// GameObject.Find only returns active objects, so these must be active when the scene
		// loads; the dead and win screens are hidden right after they are found.
		intro =  GameObject.Find("intro");
		deadPicture = GameObject.Find("dead");
		deadPicture.SetActive(false);
		goForward = false;
		timerUI = GameObject.Find("TimerUI");		

		win = GameObject.Find("winEnd");
		win.SetActive(false);

		waveText = GameObject.Find("round");

		gameState = GameStates.start;

		maxWaves = 5;

		StartCoroutine(JustWait());
	}

	void Update () {
		if(gameState == GameStates.playersTurn){
			// Example with timer 10: 0.5 s into the turn gives 10.5, shown as "10", and 9.5 s in
			// gives 1.5, shown as "1", so the +1 makes the count run from timer down to 1.
			timerUI.GetComponent<Text>().text = ((int)(timer + 1 - (Time.time -startOfThePlayersPhase))).ToString();
		}

		if(Input.GetKeyDown(KeyCode.Escape))
			SceneManager.LoadScene("menu",LoadSceneMode.Single);

		waveText.GetComponent<Text>().text = "Remaining waves: " + maxWaves + "";

		if(gameState == GameStates.newGame){
			// In newGame a click only fires the intro animator's "switch" trigger; the state
			// leaves newGame only when NewGame is called.
			if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
			{
				intro.GetComponent<Animator>().SetTrigger("switch");
			}
		}

		if(gameState == GameStates.endGame)
		{
			Debug.Log("endPhase");
			if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)){
				Debug.Log("endClick");
				SceneManager.LoadScene("level",LoadSceneMode.Single);
			}
		}

	}
	/// <summary>
	/// Resolves one row from its slots: with no hero, an enemy hits Zabikuch and an item is
	/// removed; with no enemy, the hero runs off; with both, the hero picks up the item or fights
	/// the enemy.
	/// </summary>
	private void Encounter (GameObject row) {
		GameObject hero = row.GetComponent<Row>().hero;
		GameObject enemy = row.GetComponent<Row>().enemy;
		if (hero == null) {
			Debug.Log("Hero is null!");
			if (enemy.tag == "Enemy") {
				Debug.Log("There is Enemy - Zabikuch is damaged!");
				GetComponent<MusicManager>().PlayRandom(GetComponent<MusicManager>().attacks);
				ZabikuchController.instance.Damage(damageToZabikuch);
				StartCoroutine(enemy.GetComponentInChildren<EnemyAnimationController>().AttackZabikuchAnimation());
			}
			else if (enemy.tag == "Item") {
				Debug.Log("It's Item - Destroys it!");
				Destroy(enemy);
			}
		}
		else if (enemy == null) {
			Debug.Log("Enemy is null!");
			GetComponent<MusicManager> ( ).PlayRandom(GetComponent<MusicManager> ( ).run);
			row.GetComponent<Row>().RemoveHero();
			StartCoroutine(hero.GetComponentInChildren<HeroAnimationController>().RunAwayAnimation());
		}
		else 
		{
			Debug.Log("There is hero and enemy!");
			if (enemy.tag == "Item") {
				Debug.Log("It's Item!");
				// A hero holds at most one item: extraDamage of 1 means one is already held, so
				// the hero leaves the row instead, and the item is destroyed either way.
				if (hero.GetComponent<HeroController>().extraDamage == 1) {
					Debug.Log("hero already has item - he runs away!");
					GetComponent<MusicManager> ( ).PlayRandom(GetComponent<MusicManager> ( ).run);
					row.GetComponent<Row>().RemoveHero();
					StartCoroutine(hero.GetComponentInChildren<HeroAnimationController>().RunAwayAnimation());
				}
				else {
					Debug.Log("Hero collects the item");
					GetComponent<MusicManager>().PlayRandom(GetComponent<MusicManager>().eatPizza);
					hero.GetComponent<HeroController>().CollectItem();
					StartCoroutine(hero.GetComponentInChildren<HeroAnimationController>().AttackEnemyAnimation());
				}
				Destroy(enemy);
				Debug.Log("Item destroyed");
			}
			else 
			{
				StartCoroutine(hero.GetComponentInChildren<HeroAnimationController>().AttackEnemyAnimation());
				StartCoroutine(enemy.GetComponentInChildren<EnemyAnimationController>().AttackHeroAnimation());
				int extraHeroDamage = hero.GetComponent<HeroController>().extraDamage;
				Debug.Log("There is real enemy: FIGHT!");
				GetComponent<MusicManager>().PlayRandom(GetComponent<MusicManager>().attacks);
				Type heroType = hero.GetComponent<HeroController>().type;
				Type enemyType = enemy.GetComponent<EnemyController>().type;
				Debug.Log("Hero: " + heroType + " vs. Enemy: " + enemyType);
				// Paper beats rock, rock beats scissors, scissors beats paper. Example with the
				// defaults: a rock hero holding an item against a scissors enemy takes 1 damage
				// and deals 3 + 1 = 4.
				if (heroType == enemyType) {
					Debug.Log("Same type: weakDamage for everyone!");
					AssignDamage(hero, weakDamage, enemy, weakDamage + extraHeroDamage);
				}
				else {
					switch(heroType) {
						case Type.paper:
							switch(enemyType) {
								case Type.rock:
									Debug.Log("Hero wins!");
									AssignDamage(hero, weakDamage, enemy, strongDamage + extraHeroDamage);
									break;
								case Type.scissors:
									Debug.Log("Enemy wins!");
									AssignDamage(hero, strongDamage, enemy, weakDamage + extraHeroDamage);
									break;
							}
							break;
						case Type.rock:
							switch(enemyType) {
								case Type.paper:
									Debug.Log("Enemy wins!");
									AssignDamage(hero, strongDamage, enemy, weakDamage + extraHeroDamage);
									break;
								case Type.scissors:
									Debug.Log("Hero wins!");
									AssignDamage(hero, weakDamage, enemy, strongDamage + extraHeroDamage);
									break;
							}
							break;
						case Type.scissors:
							switch(enemyType) {
								case Type.rock:
									Debug.Log("Enemy wins!");
									AssignDamage(hero, strongDamage, enemy, weakDamage + extraHeroDamage);
									break;
								case Type.paper:
									Debug.Log("Hero wins!");
									AssignDamage(hero, weakDamage, enemy, strongDamage + extraHeroDamage);
									break;
							}
							break;
					}
				}
			}
		}
	}
	private void AssignDamage (GameObject hero, int heroDamage, GameObject enemy, int enemyDamage) {
		// Destroy takes effect at the end of the frame, so both components can still be used
		// inside this call even if the first one dies.
		hero.GetComponent<HeroController>().Damage(heroDamage);
		enemy.GetComponent<EnemyController>().Damage(enemyDamage);
	}
	IEnumerator WaitToDestroy (ArrayList enemies) {
		yield return new WaitForSeconds(1.5f);		
		foreach (GameObject enemy in enemies) {
			Destroy(enemy);
		}
	}
	private void SpawnItem (Transform row) {
		Debug.Log("spawning item");
		GameObject item = Instantiate(itemPrefab);
		// Items go into the row's enemy slot, so they block enemy spawns there and keep CheckItems
		// from reporting the board as clear.
		Vector3 spawnPoint = new Vector3(row.position.x + 6.7f, row.position.y + 0.4f);
		item.transform.position = spawnPoint;
		row.gameObject.GetComponent<Row>().enemy = item;
	}
	private void CheckRows () {
		Debug.Log("--------------------------------");
		Debug.Log("Checking rows for encounters...");
		StartCoroutine(RowChecker());
	}
	public IEnumerator JustWait () {
		yield return new WaitForSeconds(1.5f);
		PhaseChanger();
	}

	/// <summary>
	/// Visits each occupied row in order, with 0.2 s between them, and stops early if Zabikuch
	/// dies. Afterwards it moves to decision unless something has set endGame.
	/// </summary>
	IEnumerator RowChecker () {
		foreach(GameObject row in rows) {
			Debug.Log(row.name);
			GameObject enemy = row.GetComponent<Row>().enemy;
			GameObject hero = row.GetComponent<Row>().hero;
			// Only a row that held a real enemy before the fight can drop an item afterward.
			if (hero != null || enemy != null) {
				bool spawn = false;
				if (enemy != null && enemy.tag == "Enemy") {
					Debug.Log("I can spawn");
					spawn = true;
				}
				Encounter(row);
				if (spawn) {
					Debug.Log("I will spawn");
					if (enemy == null) {
						// The integer Random.Range excludes its max, so this draws 0..10; values
						// below 6 give a 6-in-11 chance of an item.
						int itemNum = UnityEngine.Random.Range(0, 11);
						if (itemNum < 6) {
							Debug.Log("spawning");
							SpawnItem (row.transform);
						}
					}
					else if (enemy.GetComponent<EnemyController>().hp <= 0) {
						int itemNum = UnityEngine.Random.Range(0, 11);
						if (itemNum < 6) {
							Debug.Log("spawning");
							SpawnItem (row.transform);
						}
					}
				}
				yield return new WaitForSeconds(0.2f);
			}
			// Checked after each row, so a lethal hit on Zabikuch stops the remaining rows from
			// resolving.
			if (ZabikuchController.instance.hp <= 0) {
				break;
			}
		}
		yield return new WaitForSeconds(0.25f);
		Debug.Log("still here");
		// PlayersDeath or GameOver may have set endGame during the fights; in that case the cycle
		// stops here.
		if (gameState != GameStates.endGame) {
			gameState = GameStates.decision;
			PhaseChanger();
		}

	}
	private void NewRound() {
		SpawnEnemies();

		Debug.Log("It's new Round bitch!");
		PlayersTurn();
	}
	/// <summary>
	/// Reached when maxWaves runs out: it sets the end state, and Update then waits for a click to
	/// reload the level.
	/// </summary>
	public void GameOver () {
		gameState = GameStates.endGame;
		WinScreen();
	}

	public void WinScreen() {
		GetComponent<MusicManager> ( ).PlaySoundAloud(GetComponent<MusicManager> ( ).win);
		win.SetActive(true);
	}

	/// <summary>
	/// Hides the intro and enters newRound, which PhaseChanger turns into the first NewRound after
	/// JustWait's 1.5 s.
	/// </summary>
	public void NewGame () {
		Debug.Log("Game begins!");		
		intro.SetActive(false);
		gameState = GameStates.newRound;
		timerUI.GetComponent<Text>().text = "Player's Turn";
		StartCoroutine(JustWait());
	}

	private void PlayersTurn () {
		gameState = GameStates.playersTurn;
		Debug.Log("Players turn starts: " + Time.time);
		startOfThePlayersPhase = Time.time;
		StartCoroutine(PlayersTurnTimer());
	}
	private IEnumerator PlayersTurnTimer () {
		// When the wait ends, the turn closes and the encounter phase begins 1.5 s later through
		// JustWait.
		yield return new WaitForSeconds(timer);
		Debug.Log("Times up!");
		gameState = GameStates.encounter;
		timerUI.GetComponent<Text>().text = "FIGHT";
		StartCoroutine(JustWait());
	}
	/// <summary>
	/// Central dispatcher: it only acts on the state it finds, and the caller sets that state
	/// first.
	/// </summary>
	private void PhaseChanger () {
		switch (gameState) {
			case GameStates.encounter:
				// CheckItems is true when every row's enemy slot is empty, which counts as
				// clearing the wave. Example: with maxWaves 1, it drops to 0 and the game ends.
				if (!CheckItems()) {
					CheckRows();  
				}
				else {
					maxWaves--;
					if(maxWaves <= 0){
						gameState = GameStates.endGame;
						GameOver();
					}
					else{
						gameState = GameStates.newRound;
						NewRound();
					}
				}
				break;
			case GameStates.decision:
				gameState = GameStates.playersTurn;
				// Zabikuch heals before every players' turn that follows an encounter.
				ZabikuchController.instance.GetComponent<ZabikuchController>().Heal();
				PlayersTurn();
				//heal
				break;
			case GameStates.newRound:
				NewRound();
				break;
			case GameStates.endGame:
				gameState = GameStates.endGame;
				break;
			case GameStates.start:
				gameState = GameStates.newGame;
				break;
		}
	}

	/// <summary>
	/// Returns false at the first row that holds an enemy or an item; an empty rows array counts as
	/// clear.
	/// </summary>
	private bool CheckItems () {
		foreach(GameObject row in rows) {
			if (row.GetComponent<Row>().enemy != null) {
				return false;
			}
		}
		return true;
	}
	private void SpawnEnemies () {
		// The upper bound is exclusive, so 2, 3 or 4 enemies spawn.
		int howManyEnemies = UnityEngine.Random.Range(2,5);
		Debug.Log("Spawnning " + howManyEnemies + " enemies");
		for (int i = 0; i < howManyEnemies; i++) {
			int randomEnemy = UnityEngine.Random.Range(0,enemies.Length);
			// Rows are taken from this object's first four children, not from the rows array; only
			// the enemy slot must be free, and a new round starts with every enemy slot empty.
			int randomRow = UnityEngine.Random.Range(0,4);
			while(transform.GetChild(randomRow).gameObject.GetComponent<Row>().enemy != null) {
				randomRow = UnityEngine.Random.Range(0,4);
			}
			GameObject currentEnemiePref = enemies[randomEnemy] as GameObject;
			Transform currentRow = transform.GetChild(randomRow);
			PlaceEnemy(currentEnemiePref, currentRow);
		}
	}
	private void PlaceEnemy (GameObject enemyPrefab, Transform row) {
		
		GameObject enemy = Instantiate(enemyPrefab);
        Vector3 spawnPoint = new Vector3(row.position.x + 6.7f, row.position.y + 0.3f);
		enemy.transform.position = spawnPoint;
		// The slot must be set before SpawnAnimation starts, because that coroutine reads
		// Row.enemy's position as its landing point.
		row.gameObject.GetComponent<Row>().enemy = enemy;
		StartCoroutine(row.gameObject.GetComponent<Row>().enemy.GetComponentInChildren<EnemyAnimationController>().SpawnAnimation(row.gameObject));
	}

	/// <summary>
	/// Ends play and shows the defeat picture; a click then reloads the level through Update.
	/// </summary>
	public void PlayersDeath () {
		gameState = GameStates.endGame;
		deadPicture.SetActive(true);
		GetComponent<MusicManager> ( ).PlaySoundAloud(GetComponent<MusicManager> ( ).loose);
	}
}
