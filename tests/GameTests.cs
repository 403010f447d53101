/*
 * Xunit tests that run the whole game through Program.Start and Program.Command, so every
 * assertion sees the state the stub engine reaches after whole frames at 30 a second. The engine's
 * objects, clock and input are static, so tests run one at a time, and the constructor's menu load
 * kills whatever the previous test left. Console output is captured because the stub AudioSource
 * writes each played sound there. Helpers bring the level to the player's turn, clear or place
 * enemies and items in rows by hand, and wait for an encounter to begin and end; tests then read
 * GameManager.instance, ZabikuchController.instance and objects found by name.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the start does and drives it with the start's typed commands.
public class GameTests {

	static readonly string[] heroSprites = { "paladin", "kouzelnik", "babka" };
	/// <summary>
	/// Asserts search this for the "sound: NAME" lines that AudioSource.PlayOneShot writes through
	/// Debug.Log.
	/// </summary>
	StringWriter output = new StringWriter();

	public GameTests() {
		Console.SetOut(output);
		Program.Start();
	}

	static void Do(params string[] commands) {
		foreach (string command in commands) Program.Command(command);
	}
	static void Until(Func<bool> condition) {
		// Each step is 0.03 s, which rounds to one frame; after 1000 frames (about 33 s) it gives
		// up without failing, and the next assertion catches a state that never came.
		for (int i = 0; i < 1000 && !condition(); i++) Do("wait 0.03");
	}
	/// <summary>
	/// GameObject.Find matches only active objects, so this throws if the row is inactive or
	/// missing.
	/// </summary>
	static Row Row(int n) { return GameObject.Find("row" + n).GetComponent<Row>(); }
	static GameManager Manager { get { return GameManager.instance; } }
	static ZabikuchController Creature { get { return ZabikuchController.instance; } }
	static HeroController Hero(int row) { return Row(row).hero.GetComponent<HeroController>(); }
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	// The level's first player's turn, the intro left to end by itself.
	static void PlayersTurn() {
		// The intro clip lasts 5 s and ends in CallNewGame; 6.6 s is 198 frames, which covers that
		// and the start of the round.
		Do("click Play", "wait 6.6");
		Assert.Equal(GameStates.playersTurn, Manager.gameState);
	}
	// The first player's turn with no enemy on the board.
	static void EmptyBoard() {
		PlayersTurn();
		ClearEnemies();
		// Destroy takes effect only at the end of a frame, so one frame must pass before the rows'
		// enemies are gone.
		Do("wait 0.03");
	}
	static void ClearEnemies() {
		// UnityEngine is named because System.Object is also in scope.
		for (int i = 1; i <= 4; i++) if (Row(i).enemy != null) UnityEngine.Object.Destroy(Row(i).enemy);
	}
	// Spits a hero into each of the first rows.
	static void Spit(int rows) {
		// 0.3 s is nine frames, the length of the spit clip, so each spit has finished before the
		// next click.
		for (int i = 1; i <= rows; i++) Do("click row" + i, "wait 0.3");
	}
	static GameObject Place(int row, string prefab) {
		// Sets the row's enemy by hand rather than through the game's own spawning; a path that
		// Resources lacks gives null and makes Instantiate throw.
		GameObject placed = UnityEngine.Object.Instantiate(Resources.Load(prefab) as GameObject);
		Row(row).enemy = placed;
		return placed;
	}
	/// <summary>
	/// The key uses the enum's name, as Scenes.Prefabs stored it.
	/// </summary>
	static EnemyController Enemy(int row, Type type) { return Place(row, "enemies/" + type).GetComponent<EnemyController>(); }
	static void Fight() {
		Until(() => Manager.gameState == GameStates.encounter);
		Until(() => Manager.gameState != GameStates.encounter);
		// Three more frames let destroys queued at the encounter's end take effect.
		Do("wait 0.1");
	}

	[Fact]
	public void PlayLoadsTheLevelWhoseScriptsStart() {
		Do("click Play", "wait 1");
		Assert.Equal(10, Creature.hp);
		Assert.Equal(6, Creature.mouth.Count);
		Assert.Equal("10", GameObject.Find("Zabikuch").GetComponentInChildren<TextMesh>().text);
		Assert.True(Shown("intro"));
	}

	[Fact]
	public void AuthorsSwapsWithTheButtons() {
		Do("click Authors");
		Assert.True(Shown("AuthorsMenu") && Shown("Back"));
		Assert.False(Shown("Play") || Shown("Authors") || Shown("Exit"));
		Do("click Back");
		Assert.False(Shown("AuthorsMenu"));
		Assert.True(Shown("Play") && Shown("Authors") && Shown("Exit"));
	}

	[Fact]
	public void ExitEndsTheProgram() {
		Do("click Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EscapeLoadsTheMenuAfresh() {
		Do("click Play", "wait 1", "escape", "wait 0.1");
		Assert.True(Shown("Play") && Shown("MenuManager"));
		Assert.False(Shown("AuthorsMenu") || Shown("row1"));
	}

	[Fact]
	public void ClickEndsTheIntroAndTheFirstRoundStarts() {
		// A click with no name presses the mouse button with no target; the switch clip lasts 0.5
		// s and ends in CallNewGame, which 0.6 s covers.
		Do("click Play", "wait 2", "click", "wait 0.6");
		Assert.False(Shown("intro"));
		Assert.Equal(GameStates.newRound, Manager.gameState);
		Do("wait 1.4");
		Until(() => Manager.gameState == GameStates.playersTurn);
		int enemies = 0;
		for (int i = 1; i <= 4; i++) {
			if (Row(i).enemy == null) continue;
			enemies++;
			Transform enemy = Row(i).enemy.transform;
			Assert.InRange(enemy.GetChild(0).position.x - enemy.position.x, 5.5f, 6.01f);
		}
		Assert.InRange(enemies, 2, 4);
		Do("wait 2.3");
		Assert.Equal("8", GameObject.Find("TimerUI").GetComponent<Text>().text);
		Assert.Equal("Remaining waves: 5", GameObject.Find("round").GetComponent<Text>().text);
	}

	[Fact]
	public void SpitPutsTheLastHeroOfTheMouthInTheRow() {
		PlayersTurn();
		// The mouth holds six heroes, and the last one is spat first.
		GameObject last = Creature.mouth[5];
		Do("click row1", "wait 0.3");
		Assert.Same(last, Row(1).hero);
		Assert.Equal(1f, last.transform.localScale.x);
		Assert.Equal("5", last.GetComponentInChildren<TextMesh>().text);
		Assert.Contains("sound: spit", output.ToString());
		Do("click row2", "wait 0.3", "click row3", "wait 0.3", "click row4", "wait 0.3");
		Assert.Equal(2, Creature.mouth.Count);
		for (int i = 0; i < 4; i++) {
			Image image = GameObject.Find("mouth" + (i + 1)).GetComponent<Image>();
			// The images show the mouth from its end: with two heroes left, mouth1 shows mouth[1]
			// and mouth2 shows mouth[0], while empty slots have no sprite and alpha 0.
			if (i < 2) Assert.Equal(heroSprites[(int)Creature.mouth[1 - i].GetComponent<HeroController>().type], image.sprite.name);
			else Assert.True(image.sprite == null && image.color.a == 0);
		}
	}

	[Fact]
	public void CaptureTakesTheHeroBackToBeSpitFirst() {
		PlayersTurn();
		Do("click row1", "wait 0.3");
		GameObject hero = Row(1).hero;
		Do("click row1", "wait 0.3");
		Assert.Null(Row(1).hero);
		Assert.Same(hero, Creature.mouth[5]);
		Assert.Equal(0f, hero.transform.localScale.x);
		Assert.Contains("sound: collect", output.ToString());
		Do("click row2", "wait 0.3");
		Assert.Same(hero, Row(2).hero);
		// With an empty mouth a click spits nothing.
		Creature.mouth.Clear();
		Do("click row3", "wait 0.3");
		Assert.Null(Row(3).hero);
	}

	[Fact]
	public void RowsTakeNoClickOutsideTheTurnOrWhileAHeroFlies() {
		Do("click Play", "wait 1", "click row1");
		Assert.Null(Row(1).hero);
		// 5.6 s more makes 6.6 s, the player's turn; the second click comes one frame after the
		// first, while that hero is still in flight, so the mouth drops only from 6 to 5.
		Do("wait 5.6", "click row1", "click row1");
		Assert.NotNull(Row(1).hero);
		Assert.Equal(5, Creature.mouth.Count);
	}

	[Fact]
	public void HoverLightsARowOnlyInThePlayersTurn() {
		// The hovered row gets OnMouseOver every frame but lights only in the player's turn.
		Do("click Play", "hover row1", "wait 1");
		Assert.Equal(0f, Row(1).GetComponent<SpriteRenderer>().color.a);
		Do("wait 5.6");
		Assert.True(Row(1).GetComponent<SpriteRenderer>().color.a >= 1);
		Do("hover row2");
		Assert.Equal(0f, Row(1).GetComponent<SpriteRenderer>().color.a);
		Assert.True(Row(2).GetComponent<SpriteRenderer>().color.a >= 1);
		// No name clears the hover, and the engine sends OnMouseExit to row2.
		Do("hover");
		Assert.Equal(0f, Row(2).GetComponent<SpriteRenderer>().color.a);
	}

	// Paper beats rock, rock beats scissors, scissors beat paper; each hero deals his extraDamage
	// on top.
	[Fact]
	public void FightFollowsRockPaperScissors() {
		EmptyBoard();
		Spit(3);
		for (int hero = 0; hero < 3; hero++) {
			EnemyController[] enemies = new EnemyController[3];
			for (int i = 0; i < 3; i++) {
				Hero(i + 1).type = (Type)hero;
				Hero(i + 1).hp = 5;
				Hero(i + 1).extraDamage = 1;
				enemies[i] = Enemy(i + 1, (Type)i);
			}
			Until(() => Manager.gameState == GameStates.encounter);
			Assert.Equal("FIGHT", GameObject.Find("TimerUI").GetComponent<Text>().text);
			Fight();
			for (int i = 0; i < 3; i++) {
				// 0 is a tie, 1 means the hero's type beats the enemy's, and 2 means the enemy's
				// wins: a scissors hero (2) against the paper enemy in row 2 (i = 1) gives (2 - 1
				// + 3) % 3 = 1, so the hero keeps 4 hp and the enemy falls to 1.
				int outcome = (hero - i + 3) % 3;
				Assert.Equal(outcome == 2 ? 2 : 4, Hero(i + 1).hp);
				Assert.Equal(outcome == 1 ? 1 : 3, enemies[i].hp);
				Assert.Equal(enemies[i].hp.ToString(), enemies[i].GetComponentInChildren<TextMesh>().text);
				// The destroy lands at the frame's end, and the next pass puts new enemies into
				// the rows anyway.
				UnityEngine.Object.Destroy(enemies[i].gameObject);
			}
		}
		Assert.Contains("sound: attack", output.ToString());
	}

	[Fact]
	public void AnItemTakesADeadEnemysPlaceSixTimesInEleven() {
		EmptyBoard();
		Spit(4);
		int items = 0;
		for (int fight = 0; fight < 4; fight++) {
			for (int i = 1; i <= 4; i++) {
				if (Row(i).enemy != null) UnityEngine.Object.Destroy(Row(i).enemy);
				// An enemy of the hero's own type ties, and with 1 hp it dies, which gives four
				// deaths a fight and sixteen in all.
				Enemy(i, Hero(i).type).hp = 1;
			}
			Fight();
			for (int i = 1; i <= 4; i++) if (Row(i).enemy != null && Row(i).enemy.tag == "Item") items++;
		}
		// Between 1 and 15 of the 16 deaths: neither none nor all of them may leave an item.
		Assert.InRange(items, 1, 15);
	}

	[Fact]
	public void DeathRemovesTheFighterAndLeavesAnAnimation() {
		EmptyBoard();
		Do("click row1", "wait 0.3");
		EnemyController enemy = Enemy(1, Hero(1).type);
		enemy.hp = 1;
		Hero(1).hp = 1;
		Until(() => Manager.gameState == GameStates.encounter);
		// A same-type fight with 1 hp on each side kills both; 1.55 s lets the encounter finish
		// while the death animation is still on screen.
		Do("wait 1.55");
		// A destroyed object equals null through the stub's == operator, even though the reference
		// itself is not null.
		Assert.True(Row(1).hero == null && enemy == null);
		Assert.True(Row(1).enemy == null || Row(1).enemy.tag == "Item");
		Assert.True(Shown("Death Animation(Clone)"));
		Assert.Contains("sound: death", output.ToString());
		// The death clip lasts 0.5 s and ends in SelfDestroy, so 0.6 s more removes the animation.
		Do("wait 0.6");
		Assert.False(Shown("Death Animation(Clone)"));
	}

	[Fact]
	public void ItemsAreCollectedOnceAndDiscardedAlone() {
		EmptyBoard();
		Spit(2);
		// Row 1's hero meets an item, and row 2's hero meets one while already holding extraDamage
		// 1; row 3 has an item and no hero.
		HeroController collector = Hero(1), holder = Hero(2);
		holder.extraDamage = 1;
		Place(1, "Item");
		Place(2, "Item");
		Place(3, "Item");
		Fight();
		Assert.Equal(1, collector.extraDamage);
		Assert.True(Shown("halo(Clone)"));
		Assert.Contains("sound: eat", output.ToString());
		Assert.Null(Row(2).hero);
		Assert.False(Shown("Item(Clone)"));
	}

	[Fact]
	public void LoneHeroRunsAway() {
		EmptyBoard();
		Do("click row1", "wait 0.3");
		HeroController hero = Hero(1);
		Place(2, "Item");
		Fight();
		Assert.Null(Row(1).hero);
		// Rows sit at x = -4, so a sprite to the right of that shows the hero has started to run.
		Assert.True(hero.GetComponentInChildren<HeroAnimationController>().transform.position.x > -4);
		Assert.Contains("sound: run", output.ToString());
		Do("wait 1");
		Assert.True(hero == null);
	}

	[Fact]
	public void LoneEnemyHitsTheCreature() {
		EmptyBoard();
		Enemy(1, Type.rock);
		Fight();
		// damageToZabikuch is 1 in the level, so 10 becomes 9.
		Assert.Equal(10 - Manager.damageToZabikuch, Creature.hp);
		Assert.Equal((10 - Manager.damageToZabikuch).ToString(), GameObject.Find("Zabikuch").GetComponentInChildren<TextMesh>().text);
	}

	[Fact]
	public void DecisionHealsTheMouthAndStartsAFullTurn() {
		EmptyBoard();
		Enemy(1, Type.rock);
		HeroController hurt = Creature.mouth[0].GetComponent<HeroController>();
		HeroController whole = Creature.mouth[1].GetComponent<HeroController>();
		hurt.hp = 3;
		Fight();
		// The hurt hero gains one hp, and the whole one stays at 5.
		Assert.Equal(new[] { 4, 5 }, new[] { hurt.hp, whole.hp });
		Assert.Equal(GameStates.playersTurn, Manager.gameState);
		// The timer starts again from the level's 10.
		Assert.Equal("10", GameObject.Find("TimerUI").GetComponent<Text>().text);
	}

	[Fact]
	public void WavesCountDownToTheWin() {
		EmptyBoard();
		Spit(4);
		Fight();
		Assert.Equal("Remaining waves: 4", GameObject.Find("round").GetComponent<Text>().text);
		Assert.Equal(GameStates.playersTurn, Manager.gameState);
		Assert.True(Row(1).enemy != null || Row(2).enemy != null || Row(3).enemy != null || Row(4).enemy != null);
		// With one wave left and the rows cleared, the next fight should bring the win screen.
		Manager.maxWaves = 1;
		ClearEnemies();
		Fight();
		Assert.True(Shown("winEnd"));
		Assert.Contains("sound: win", output.ToString());
	}

	[Fact]
	public void DefeatComesWithTheCreaturesHpOrTheLastHero() {
		EmptyBoard();
		Creature.hp = 1;
		Enemy(1, Type.rock);
		Enemy(2, Type.rock);
		Fight();
		// 11 s outlasts the 10 s turn timer.
		Do("wait 11");
		Assert.Equal(1 - Manager.damageToZabikuch, Creature.hp);
		Assert.True(Shown("dead"));
		Assert.Equal(GameStates.endGame, Manager.gameState);
		Assert.Contains("sound: lose", output.ToString());

		// Loads the menu afresh inside the same test for the second way to lose: an empty mouth.
		Program.Start();
		PlayersTurn();
		Creature.mouth.Clear();
		Do("wait 0.1");
		Assert.True(Shown("dead"));
	}

	[Fact]
	public void ClickAfterTheEndPlaysAgain() {
		PlayersTurn();
		Creature.mouth.Clear();
		// A click with no name on the end screen starts the level again.
		Do("wait 0.1", "click", "wait 0.1");
		Assert.Equal(10, Creature.hp);
		Assert.Equal(6, Creature.mouth.Count);
		Assert.True(Shown("intro"));
		Assert.False(Shown("dead"));
	}
}
