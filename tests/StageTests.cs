/*
 * Checks stage flow through GameRun: clear results and rewards, dialogue paging, the Knight and
 * Queen bosses, the two endings of the last stage, and sharing results. ClearStage defends in
 * 10-second holds, tapping through any message, until the clear screen's Next Stage button shows,
 * for at most 30 rounds. ReachStage clears stage 1, then sets currentStageId one below the target
 * so the Next Stage button loads it. Upgraded supplies saves with every sword at level 20 for the
 * boss fights.
 */
using System;
using Xunit;

namespace Tests
{
	public class StageTests
	{
		/// <summary>
		/// Defends until the stage-clear screen's buttons are back.
		/// </summary>
		static string ClearStage(GameRun game)
		{
			// At most 30 rounds of 10 s each. The two NextButton taps get past any dialogue that
			// pops up during a hold.
			for (int i = 0; i < 30 && !game.Do("screen").Contains("ButtonText: Next Stage"); i++)
			{
				game.Do("hold 0.5 0.5 10", "tap NextButton", "tap NextButton");
			}
			return game.Screen("wait 1.5");
		}

		static void TapThroughDialogue(GameRun game)
		{
			// Capped at 20 pages so that a popup that never closes cannot loop forever.
			for (int i = 0; i < 20 && game.Do("screen").Contains("Popup_Message"); i++)
			{
				game.Do("tap NextButton", "wait 0.1");
			}
		}

		/// <summary>
		/// Saved data of a player who has bought every sword's twentieth level: 60 HP, fire attack 13.
		/// </summary>
		static string Upgraded()
		{
			return GameRun.Saved("{\"WeaponLvl_0\": 20, \"WeaponLvl_1\": 20, \"WeaponLvl_2\": 20}");
		}

		/// <summary>
		/// Clears stage 1, then makes "Next Stage" lead to the stage and reads its opening dialogue.
		/// </summary>
		static void ReachStage(GameRun game, int stage)
		{
			game.StartRun();
			ClearStage(game);
			// For example, ReachStage(game, 5) sets the id to 4, and the next tap loads stage 5.
			game.Set("GameData.currentStageId", stage - 1);
			game.Do("tap Button", "wait 0.5");
			TapThroughDialogue(game);
		}

		[Fact]
		public void AClearedStageShowsBountyBonusAndBadgeAndTheNextStageKeepsTheRun()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				string screen = ClearStage(game);
				// No kills and no damage give bounty 0, bonus 100 and the no-damage badge, so
				// saved money becomes 500 + 100 = 600.
				Assert.Contains("Title: Stage Clear!\n  Killed: 0\n  Bounty: 0\n  Bonus: 100\n  Gold: 100\n  (NoDamageBadge)", screen);
				Assert.Equal(600, game.Pref("money"));
				Assert.Null(game.Find("Samurai(Clone)"));

				screen = game.Screen("tap Button", "wait 0.5");
				Assert.Contains("run: stage 2", screen);
				// The run screen shows the carried 100, while the saved money stays 600.
				Assert.Contains("MoneyText: 100", screen);
				Assert.NotNull(game.Find("Samurai(Clone)"));
				Assert.Equal(1, (int)game.Find("Background").transform.childCount);
				Assert.Equal(600, game.Pref("money"));

				TapThroughDialogue(game);
				game.Set("GameData.cumulativeDmg", 2);
				screen = ClearStage(game);
				// Bounty 100 is the carried run money, and bonus 200 comes with no badge after the
				// damage of 2. Saved money rises by 200 to 800.
				Assert.Contains("Bounty: 100\n  Bonus: 200\n  Gold: 300\n  [Button]", screen);
				Assert.Equal(800, game.Pref("money"));
			}
		}

		[Fact]
		public void DialoguesShowThreeLinesAPageThenTheNextMessageAndHoldTheGame()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				ClearStage(game);
				string screen = game.Screen("tap Button", "wait 1");
				// Each page shows up to three lines joined by " / ". A fourth line gets its own
				// page, each new message starts a fresh page, and the game stays paused until the
				// last page is tapped away.
				Assert.Contains("Popup_Message\n  MessageText: The gate stands open... / as if the castle expects me. / Whatever haunts these halls,\n  [NextButton]", screen);
				Assert.True((bool)game.Get("GameData.isPause"));
				Assert.Contains("MessageText: my blade will answer it.\n", game.Screen("tap NextButton"));
				Assert.Contains("MessageText: Turn back, little swordswoman. / The Queen's shadows never sleep.\n", game.Screen("tap NextButton"));
				screen = game.Screen("tap NextButton");
				Assert.DoesNotContain("Popup_Message", screen);
				Assert.False((bool)game.Get("GameData.isPause"));
			}
		}

		[Fact]
		public void TheKnightAttacksAlongItsPathsSummonsButterfliesAndBeatingItClearsTheStage()
		{
			using (GameRun game = new GameRun(2, Upgraded()))
			{
				ReachStage(game, 5);
				// This stage's one attributed enemy has an element, half its walking speed and a larger size.
				dynamic attributed = null;
				// Holds in 2 s steps until the boss is named on screen, noting any enemy with attr
				// above 0 on the way.
				for (int i = 0; i < 30 && !game.Do("screen").Contains("enemy Knight"); i++)
				{
					game.Do("hold 0.5 0.5 2");
					foreach (dynamic enemy in game.Enemies())
					{
						if ((int)enemy.characterStatus.attr > 0)
						{
							attributed = enemy;
						}
					}
				}
				Assert.InRange((int)attributed.characterStatus.attr, 1, 3);
				// The attributed enemy is scaled to 1.2, and its speed is half that of the prefab
				// it came from.
				Assert.Equal(1.2f, (float)attributed.transform.localScale.x);
				foreach (dynamic prefab in game.Instance("StageDataController").enemyPrefabArray)
				{
					if (attributed.name == prefab.name + "(Clone)")
					{
						Assert.Equal((float)prefab.GetComponent(game.Type("CharacterStatus")).speed / 2f, (float)attributed.characterStatus.speed);
					}
				}
				game.Do("wait 1.5");
				Assert.Contains("MessageText: Halt! I am the Queen's Knight.", game.Do("screen"));
				TapThroughDialogue(game);

				// Defending, the hero watches it leave its place and send butterflies.
				bool moved = false;
				bool butterfly = false;
				// Up to 120 half-second holds to see the Knight go below x 100 and a butterfly
				// spawn.
				for (int i = 0; i < 120 && !(moved && butterfly); i++)
				{
					game.Do("hold 0.5 0.5 0.5");
					foreach (dynamic enemy in game.Enemies())
					{
						moved |= enemy.name.StartsWith("Knight") && (float)enemy.transform.position.x < 100f;
						butterfly |= enemy.name.StartsWith("ButterflyPrefab");
					}
				}
				Assert.True(moved);
				Assert.True(butterfly);

				// Two blows of the twentieth level (13 each) beat its 15 hp, struck as it comes at the hero.
				dynamic knight = game.Find("Knight(Clone)");
				for (int i = 0; i < 4000 && game.Find("Knight(Clone)") != null; i++)
				{
					// Strikes only once the Knight is past x −180 and otherwise waits 25 ms; 4000
					// steps cap the wait at 100 s.
					game.Do((float)knight.transform.position.x < -180f ? "touch 0.5 0.3" : "wait 0.025");
				}
				Assert.Null(game.Find("Knight(Clone)"));
				// fightBossState reads 2 after the Knight falls, and the stage clears once the
				// remaining enemies are gone.
				Assert.Equal(2, (int)game.Instance("StageDataController").fightBossState);
				for (int i = 0; i < 30 && game.Enemies().Length > 0; i++)
				{
					game.Do("hold 0.5 0.5 1");
				}
				Assert.Contains("Title: Stage Clear!", game.Screen("wait 5"));
			}
		}

		[Fact]
		public void TheQueenSlidesInDashesAndHoldsStillWhileParalysed()
		{
			using (GameRun game = new GameRun(1, Upgraded()))
			{
				ReachStage(game, 20);
				// Holds until fightBossState leaves 0, then waits for the boss dialogue to appear.
				for (int i = 0; i < 120 && (int)game.Instance("StageDataController").fightBossState == 0; i++)
				{
					game.Do("hold 0.5 0.5 3");
				}
				for (int i = 0; i < 40 && !game.Do("screen").Contains("Popup_Message"); i++)
				{
					game.Do("wait 0.1");
				}
				string screen = game.Do("screen");
				Assert.True(screen.Contains("enemy Queen"), screen);
				TapThroughDialogue(game);
				dynamic queen = game.Find("QueenWrapper");
				// She starts at x 150, compared to whole-number precision.
				Assert.Equal(150f, (float)queen.transform.position.x, 0);

				// Her dash sounds as its effect comes; she is caught on her way.
				bool dashed = false;
				// Stops once Baku01 has played and she has left x 150.
				for (int i = 0; i < 100 && !(dashed && (float)queen.transform.position.x != 150f); i++)
				{
					dashed |= game.Do("hold 0.5 0.5 1").Contains("sound: Baku01");
				}
				Assert.True(dashed);

				dynamic enemies = game.Instance("EnemyContainerController");
				enemies.paralizeTime = 1f;
				// The first paralyzeAllEnemies call keeps her x fixed over 0.5 s; after a second
				// call she moves again within 0.1 s.
				enemies.paralyzeAllEnemies(1f);
				float x = queen.transform.position.x;
				game.Do("wait 0.5");
				Assert.Equal(x, (float)queen.transform.position.x);
				enemies.paralyzeAllEnemies(1f);
				game.Do("wait 0.1");
				Assert.NotEqual(x, (float)queen.transform.position.x);
			}
		}

		[Fact]
		public void TheLastStageEndsTrueWithNoEnemyMissedAndNormalOtherwise()
		{
			// Runs the stage twice: once with missedCount cleared to 0 before the Queen dies, and
			// once leaving it above 0.
			foreach (bool noneMissed in new[] { true, false })
			{
				using (GameRun game = new GameRun(1, Upgraded()))
				{
					ReachStage(game, 20);
					for (int i = 0; i < 120 && game.Find("Queen(Clone)") == null; i++)
					{
						game.Do("hold 0.5 0.5 3");
					}
					game.Do("wait 1.5");
					TapThroughDialogue(game);
					Assert.True((int)game.Get("GameData.missedCount") > 0);
					if (noneMissed)
					{
						game.Set("GameData.missedCount", 0);
					}
					// dead() is called directly instead of fighting her.
					game.Find("Queen(Clone)").GetComponent(game.Type("QueenWrapper")).dead();
					for (int i = 0; i < 60 && !game.Do("screen").Contains("Popup_Message"); i++)
					{
						game.Do("hold 0.5 0.5 1");
					}
					TapThroughDialogue(game);

					string screen = game.Screen("wait 1");
					// A missedCount of 0 gives the true-end image; otherwise the normal one is
					// shown.
					Assert.Contains(noneMissed ? "(TrueEndImage)" : "(NormalEndImage)", screen);
					Assert.DoesNotContain("Menu_GameOverAndClear", game.Screen("tap Button", "wait 1"));
					// After the ending's 50 s, the game-over result shows the run's earnedMoney as
					// gold, which is then saved as Score_0.
					screen = game.Screen("wait 50", "tap Button", "wait 2");
					Assert.Contains("Title: Game Over!", screen);
					int gold = (int)game.Get("GameData.earnedMoney");
					Assert.Contains("Gold: " + gold, screen);
					game.Do("tap Button", "wait 0.5");
					Assert.Equal(gold, game.Pref("Score_0"));
				}
			}
		}

		[Fact]
		public void TheResultScreenSharesTheRunsScoreAndCombo()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				ClearStage(game);
				// A stage-1 clear with no kills shares score 100, which is the clear bonus, and
				// combo 0.
				string shared = game.Do("tap TwitterButton");
				Assert.StartsWith("open url: http://twitter.com/intent/tweet?text=", shared);
				Assert.Contains("Score%3A100%2C+Combo%3A0", shared);
			}
			// After a dead end the game UI's controller is on again under the result screen.
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				game.Do("wait 40", "tap Button", "wait 2");
				// One tap opens exactly one URL.
				Assert.Single(game.Do("tap TwitterButton").Split("open url:", StringSplitOptions.RemoveEmptyEntries));
			}
		}
	}
}
