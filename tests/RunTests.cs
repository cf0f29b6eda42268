/*
 * Runs the whole game through a GameRun harness, which takes text commands such as tap, wait,
 * drag, hold, touch and key. Do returns the text output, which includes lines such as the sounds
 * played. Screen returns a dump of the visible UI tree, and Get, Set, Pref, Find and Instance
 * reach game fields, saved prefs and scene objects. Each test disposes its GameRun at the end of
 * its using block. The tests cover starting a stage and the help popup, enemies and kills, the
 * special skill and healing, weapon changes, pause and return to title, and death through game
 * over to the scores.
 */
using System;
using Xunit;

namespace Tests
{
	public class RunTests
	{
		[Fact]
		public void StartLoadsStageOneTheHeroAndTheGameUIAndTheHelpPopupHoldsTheGame()
		{
			using (GameRun game = new GameRun())
			{
				// Starting plays one of the stage tracks, StgBGM1 to StgBGM3.
				Assert.Matches("sound: StgBGM[123]", game.Do("tap StartButton"));
				Assert.Contains("run: stage 1", game.Do("screen"));
				// At 0.1 s the help popup is up but the game is not yet paused; by 0.4 s it is.
				string screen = game.Screen("wait 0.1");
				Assert.Contains("Popup_Help", screen);
				Assert.Contains("GameMain\n  MoneyText: 0\n  HpText: 03\n  [PauseButton]\n  [ChangeButton]", screen);
				Assert.Contains("run: stage 1, hp 3", screen);
				Assert.NotNull(game.Find("background01(Clone)"));
				Assert.False((bool)game.Get("GameData.isPause"));

				game.Do("wait 0.3");
				Assert.True((bool)game.Get("GameData.isPause"));
				game.Do("wait 5");
				// Five seconds spent paused spawn no enemies.
				Assert.Empty(game.Enemies());

				// Closing the popup unpauses at once, but the hero's keys stay off for a moment:
				// off right after the tap, on by 0.25 s.
				game.Do("tap StartButton");
				Assert.False((bool)game.Get("GameData.isPause"));
				Assert.False((bool)game.Get("CharacterMotion.isKeyEnabled"));
				Assert.DoesNotContain("Popup_Help", game.Screen("wait 0.25"));
				Assert.True((bool)game.Get("CharacterMotion.isKeyEnabled"));
			}
		}

		[Fact]
		public void EnemiesComeFromTheRightAndKillsPayWhileThoseThatGetPastAreMissed()
		{
			// Water and lightning at level 5 give the hero 11 HP to last the fight.
			using (GameRun game = new GameRun(1, GameRun.Saved("{\"WeaponLvl_1\": 5, \"WeaponLvl_2\": 5}")))
			{
				game.StartRun();
				// Polls in 0.1 s steps until the first enemy spawns.
				while (game.Enemies().Length == 0)
				{
					game.Do("wait 0.1");
				}
				dynamic enemy = game.Enemies()[0];
				float x = enemy.transform.position.x;
				// Enemies appear to the right of x 480 and move left over the next second.
				Assert.True(x > 480f);
				game.Do("wait 1");
				Assert.True((float)enemy.transform.position.x < x);

				// The bounty is read before the kill so that money and MoneyText can be checked
				// afterwards.
				int bounty = enemy.characterStatus.money;
				// The sword does 2: one blow kills an enemy left with exactly 2 HP.
				enemy.characterStatus.hp = 2;
				game.KillFirstEnemy();
				Assert.Equal(0, (int)enemy.characterStatus.hp);
				// One kill raises total kills, the saved kills, the saved money (500 start plus
				// bounty), the special gauge by 1, the combo and the stage progress bar.
				Assert.Equal(1, (int)game.Get("GameData.totalkill"));
				Assert.Equal(1, game.Pref("kills"));
				Assert.Equal(500 + bounty, game.Pref("money"));
				Assert.Equal(1f, (float)game.Get("GameData.spGauge"));
				string screen = game.Do("screen");
				Assert.Contains("MoneyText: " + bounty, screen);
				Assert.Contains("ComboValue: 1", screen);
				Assert.True((float)game.GameUI().stageProgressClip.width > 0f);

				// Defending, the hero takes no blow and lets the others walk past.
				dynamic status = game.Find("Samurai(Clone)").GetComponent(game.Type("CharacterStatus"));
				int hp = status.hp;
				game.Do("hold 0.5 0.5 15");
				// Enemies that walk past raise missedCount, while the defending hero's HP is
				// unchanged.
				Assert.True((int)game.Get("GameData.missedCount") > 0);
				Assert.Equal(hp, (int)status.hp);
			}
		}

		[Fact]
		public void AFullGaugeAndAnUpwardFlickFireTheWeaponsSkill()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				// A gauge of 4.9 is just short of full: an upward drag fires nothing and leaves
				// the gauge as it was.
				game.Set("GameData.spGauge", 4.9f);
				game.Do("drag 0.5 0.3 0.5 0.6");
				Assert.Null(game.Find("MgicRuneEffect(Clone)"));
				Assert.Equal(4.9f, (float)game.Get("GameData.spGauge"));

				// Waits until the first enemy has reached x 0 or less before firing.
				while (game.Enemies().Length == 0 || (float)game.Enemies()[0].transform.position.x > 0f)
				{
					game.Do("wait 0.1");
				}
				game.Set("GameData.spGauge", 5f);
				// A blast does 4: it kills an enemy left with exactly 4 HP.
				game.Enemies()[0].characterStatus.hp = 4;
				// At exactly 5 the same drag fires. It plays Baku01 or Baku02, shows the rune
				// effect and empties the gauge to 0. The enemy left with 4 HP dies within 2 s.
				string output = game.Do("drag 0.5 0.3 0.5 0.6", "wait 0.1");
				Assert.Matches("sound: Baku0[12]", output);
				Assert.NotNull(game.Find("MgicRuneEffect(Clone)"));
				Assert.Equal(0f, (float)game.Get("GameData.spGauge"));
				game.Do("wait 2");
				Assert.Equal(1, (int)game.Get("GameData.totalkill"));
			}
		}

		[Fact]
		public void HealingSkillsHealUpToTheMaximumHP()
		{
			// The water sword's fourth level heals 3; owned levels 1 + 4 + 1 make 6 HP.
			using (GameRun game = new GameRun(1, GameRun.Saved("{\"EquippedWeapon\": 1, \"WeaponLvl_1\": 4, \"WeaponLvl_2\": 1}")))
			{
				game.StartRun();
				dynamic status = game.Find("Samurai(Clone)").GetComponent(game.Type("CharacterStatus"));
				// Takes 2 off the 6-HP pool, leaving 4. The level-4 heal of 3 would give 7 but
				// stops at the maximum of 6.
				status.hp = game.Instance("WeaponDataController").damaageInGameWeaponHp(2);
				game.Set("GameData.spGauge", 5f);
				game.Do("drag 0.5 0.3 0.5 0.6", "wait 0.1");
				Assert.Equal(6, (int)status.hp);
				Assert.Contains("HpText: 06", game.Do("screen"));
			}
		}

		[Fact]
		public void ChangingWeaponTakesTheNextOwnedSwordAndSavesIt()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				// The change button moves from weapon 0 to weapon 1 (water, level 1) and saves
				// EquippedWeapon. Key A does the same.
				Assert.Contains("sound: Change1", game.Do("tap ChangeButton"));
				string screen = game.Do("screen");
				Assert.Contains("sword watersword_s level 1, attack 2", screen);
				Assert.Equal(1, game.Pref("EquippedWeapon"));
				Assert.NotNull(game.Find("WaterSwordEffect(Clone)"));

				game.Do("key A");
				Assert.Contains("sword katana level 1", game.Do("screen"));
				Assert.Equal(2, game.Pref("EquippedWeapon"));

				// Not while swinging.
				game.Do("touch 0.5 0.7", "key A");
				Assert.Equal(2, game.Pref("EquippedWeapon"));
				// After half a second the swing is over and the change goes through, wrapping from
				// 2 back to 0.
				game.Do("wait 0.5", "key A");
				Assert.Equal(0, game.Pref("EquippedWeapon"));
			}
		}

		[Fact]
		public void PauseHoldsTheGameAndBackToTitleSavesTheRunsScore()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				// Waits 4 s so that an enemy is on screen to watch.
				game.Do("wait 4");
				dynamic enemy = game.Enemies()[0];
				string screen = game.Screen("tap PauseButton", "wait 0.5");
				Assert.Contains("Popup_Pause", screen);
				float x = enemy.transform.position.x;
				float progress = game.GameUI().stageProgressClip.width;
				// While paused, neither the enemy's position nor the stage progress bar changes.
				game.Do("wait 2");
				Assert.Equal(x, (float)enemy.transform.position.x);
				Assert.Equal(progress, (float)game.GameUI().stageProgressClip.width);

				screen = game.Screen("tap ResumeButton", "wait 0.5");
				Assert.DoesNotContain("Popup_Pause", screen);
				Assert.True((float)enemy.transform.position.x < x);

				// Run totals are set by hand so that the saved score and combo can be checked
				// exactly.
				game.Set("GameData.earnedMoney", 40);
				game.Set("GameData.maxCombo", 2);
				screen = game.Screen("tap PauseButton", "wait 0.5", "tap Back2TitleButton");
				Assert.Contains("CommonText: Back to Title?", screen);
				// Cancelling the confirmation returns to the pause popup, not to the game.
				screen = game.Screen("tap CancelButton");
				Assert.DoesNotContain("Popup_Common", screen);
				Assert.Contains("Popup_Pause", screen);

				// Confirming saves earnedMoney as Score_0 and maxCombo as Combo_0 and plays the
				// title music. By 1.5 s the hero, enemies and backgrounds are gone.
				Assert.Contains("sound: TitleBGM", game.Do("tap Back2TitleButton", "tap OKButton"));
				Assert.Equal(40, game.Pref("Score_0"));
				Assert.Equal(2, game.Pref("Combo_0"));
				screen = game.Screen("wait 1.5");
				Assert.Contains("Menu_Title", screen);
				Assert.DoesNotContain("run:", screen);
				Assert.Null(game.Find("Samurai(Clone)"));
				Assert.Equal(0, (int)game.Find("EnemyContainer").transform.childCount);
				Assert.Equal(0, (int)game.Find("Background").transform.childCount);
			}
		}

		[Fact]
		public void BeingHitEndsTheComboAndDeathLeadsThroughGameOverToTheScores()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				game.KillFirstEnemy();
				// The gold earned this run is the money above the 500 start.
				int gold = game.Instance("GameData").getMoney() - 500;
				int damage = (int)game.Get("GameData.cumulativeDmg");
				// Waits for the first hit taken, seen as cumulativeDmg changing.
				while ((int)game.Get("GameData.cumulativeDmg") == damage)
				{
					game.Do("wait 0.1");
				}
				string screen = game.Do("screen");
				// From 3 HP, one hit leaves 0 to 2, and the combo display and count reset.
				Assert.Matches("HpText: 0[012]", screen);
				Assert.DoesNotContain("ComboValue", screen);
				Assert.Equal(0, (int)game.Get("GameData.comboNum"));

				while (game.Find("Samurai(Clone)") != null)
				{
					game.Do("wait 0.1");
				}
				// The ending screen appears between 1.5 s and 2.5 s after the hero is removed.
				Assert.DoesNotContain("Menu_Ending", game.Screen("wait 1.5"));
				screen = game.Screen("wait 1");
				Assert.Contains("Menu_Ending\n  (DeadEndImage)\n  DeadEndMessage", screen);

				screen = game.Screen("tap Button", "wait 2");
				// With no clear bonus, the gold total equals the bounty.
				Assert.Contains("Title: Game Over!\n  Killed: 1\n  Bounty: " + gold + "\n  Bonus: 0\n  Gold: " + gold, screen);
				Assert.Contains("ButtonText: Back to Title", screen);
				screen = game.Screen("tap Button", "wait 0.5", "tap ScoreButton", "wait 0.5");
				Assert.Contains("Rank: 01 | Score: " + gold + " | Combo: 1", screen);
			}
		}
	}
}
