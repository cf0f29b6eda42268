/*
 * Tests the title screen through GameRun, which reports output as text such as "sound: TitleBGM",
 * "[Button]" and "(Icon)" and reads saved values with Pref. The second test flips switches in one
 * run, then checks a new run that shares its PrefsFile.
 */
using Xunit;

namespace Tests
{
	public class TitleTests
	{
		[Fact]
		public void StartOpensTheTitleWithItsMusicAndOwnsWeaponsOneAndTwo()
		{
			using (GameRun game = new GameRun())
			{
				Assert.Contains("sound: TitleBGM", game.Started);
				string screen = game.Do("screen");
				foreach (string button in new[] { "StartButton", "ShopButton", "ScoreButton", "HelpButton", "BgmButton", "SeButton" })
				{
					Assert.Contains("[" + button + "]", screen);
				}
				// A fresh start must already store level 1 for weapons one and two.
				Assert.Equal(1, game.Pref("WeaponLvl_1"));
				Assert.Equal(1, game.Pref("WeaponLvl_2"));
			}
		}

		[Fact]
		public void MusicAndSoundSwitchesAreSavedAcrossStarts()
		{
			using (GameRun game = new GameRun())
			{
				string screen = game.Screen("tap BgmButton");
				Assert.Contains("(BgmDisableIcon)", screen);
				Assert.DoesNotContain("music:", screen);
				Assert.Equal(0, game.Pref("UseBGM"));

				Assert.Contains("sound: TitleBGM", game.Do("tap BgmButton"));
				Assert.Equal(1, game.Pref("UseBGM"));
				// Music goes off again, so both switches are off before the restart.
				game.Do("tap BgmButton", "tap SeButton");
				Assert.Equal(0, game.Pref("UseSE"));
				// With sound off a run's sound effects make no sound.
				Assert.DoesNotContain("sound: Change1", game.Do("tap StartButton", "wait 0.5", "tap StartButton", "wait 0.5", "tap ChangeButton"));
				game.Do("tap PauseButton", "wait 0.5", "tap Back2TitleButton", "tap OKButton", "wait 1.5");

				// Sharing PrefsFile means this run starts from the switches saved above.
				using (GameRun again = new GameRun(1, game.PrefsFile))
				{
					Assert.DoesNotContain("sound: TitleBGM", again.Started);
					screen = again.Do("screen");
					Assert.Contains("(BgmDisableIcon)", screen);
					Assert.Contains("(SeDisableIcon)", screen);
				}
			}
		}
	}
}
