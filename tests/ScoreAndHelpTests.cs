/*
 * Checks two menus through GameRun: the score list built from saved Score_n and Combo_n pairs with
 * its share buttons, and the help menu's topic pages with their back navigation.
 */
using Xunit;

namespace Tests
{
	public class ScoreAndHelpTests
	{
		[Fact]
		public void ScoresListTheSavedRunsBestFirstAndShareOne()
		{
			// Scores saved out of order are shown sorted best first, and each row's share button
			// index follows its rank.
			using (GameRun game = new GameRun(1, GameRun.Saved("{\"Score_0\": 120, \"Combo_0\": 3, \"Score_1\": 480, \"Combo_1\": 9, \"Score_2\": 60, \"Combo_2\": 1}")))
			{
				string screen = game.Screen("tap ScoreButton", "wait 0.5");
				Assert.DoesNotContain("Menu_Title", screen);
				Assert.Contains("- Rank: 01 | Score: 480 | Combo: 9 | [TwitterButton_0]\n  - Rank: 02 | Score: 120 | Combo: 3 | [TwitterButton_1]\n  - Rank: 03 | Score: 60 | Combo: 1 | [TwitterButton_2]", screen);

				string shared = game.Do("tap TwitterButton_0");
				Assert.StartsWith("open url: http://twitter.com/intent/tweet?text=", shared);
				// The share text is URL-encoded: %3A is a colon, %2C a comma and + a space.
				Assert.Contains("Score%3A480%2C+Combo%3A9", shared);

				screen = game.Screen("tap BackButton", "wait 0.5");
				Assert.Contains("Menu_Title", screen);
				screen = game.Screen("tap ScoreButton", "wait 0.5");
				// A second visit holds three rows, not six, so the rows are rebuilt rather than
				// appended.
				Assert.Equal(3, (int)game.Find("ScoreComboContainer").transform.childCount);
			}
		}

		[Fact]
		public void HelpShowsEachTopicAloneAndGoesBack()
		{
			using (GameRun game = new GameRun())
			{
				string screen = game.Screen("tap HelpButton", "wait 0.5");
				Assert.Contains("Menu_Help", screen);
				string[] topics = { "ControlButton", "SpAttackButton", "ElementButton", "CreditButton" };
				string[] pages = { "ControlPage", "SpAttackPage", "ElementPage", "CreditPage" };
				for (int i = 0; i < topics.Length; i++)
				{
					screen = game.Screen("tap " + topics[i], "wait 0.5");
					Assert.Contains("Menu_Control", screen);
					foreach (string page in pages)
					{
						// Only the tapped topic's page shows a "Name:" entry; the other three do
						// not.
						Assert.Equal(page == pages[i], screen.Contains(page + ":"));
					}
					screen = game.Screen("tap BackButton", "wait 0.5");
					Assert.Contains("Menu_Help", screen);
					Assert.DoesNotContain("Menu_Control", screen);
				}
				screen = game.Screen("tap BackButton", "wait 0.5");
				Assert.Contains("Menu_Title\n  [StartButton]", screen);
				Assert.DoesNotContain("Menu_Help", screen);
			}
		}
	}
}
