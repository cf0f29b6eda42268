/*
 * Checks the visible side effects of game parts by driving a fresh GameRun in each test with
 * commands, then reading back scene objects, static fields and files. Each run sits in a using
 * block, so its load context is unloaded and its save file deleted even when an assert fails.
 * Waits are given in game seconds, so the timing checks follow the durations the game scripts use.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
	public class PartsTests
	{
		[Fact]
		public void KeyPWritesNumberedScreenshotsWithoutOverwriting()
		{
			string folder = Path.Combine(Path.GetTempPath(), "game-test-shots-" + Guid.NewGuid());
			Directory.CreateDirectory(folder);
			string before = Environment.CurrentDirectory;
			// The screenshots are read back from this folder, so the run writes them relative to
			// the current directory; because that directory is process-wide, it is restored in
			// finally.
			Environment.CurrentDirectory = folder;
			try
			{
				using (GameRun game = new GameRun())
				{
					game.Do("key P", "key P");
				}
				foreach (string name in new[] { "screenshot1.png", "screenshot2.png" })
				{
					byte[] png = File.ReadAllBytes(Path.Combine(folder, name));
					Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[0..4]);
					// IHDR: 960 x 640.
					Assert.Equal(new byte[] { 0, 0, 3, 192, 0, 0, 2, 128 }, png[16..24]);
				}
			}
			finally
			{
				Environment.CurrentDirectory = before;
				// This runs after the using block has disposed the run, and the recursive delete
				// removes the screenshots as well.
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SkillEffectsRuneAndBloodGoAwayAsTheirScriptsSay()
		{
			// The lightning sword: its first skill strikes and paralyses.
			using (GameRun game = new GameRun(1, GameRun.Saved("{\"EquippedWeapon\": 2}")))
			{
				game.StartRun();
				dynamic sky = game.Find("BG Camera").transform;
				// The background camera's rotation y is taken before and after half a second,
				// which shows that the sky turns while the game runs.
				float turned = sky.localRotation.y;
				game.Do("wait 0.5");
				Assert.NotEqual(turned, (float)sky.localRotation.y);

				while (game.Enemies().Length == 0)
				{
					game.Do("wait 0.1");
				}
				dynamic walker = game.Enemies()[0];
				// A full gauge lets the downward drag fire the weapon's skill at once.
				game.Set("GameData.spGauge", 5f);
				game.Do("drag 0.5 0.3 0.5 0.6", "wait 0.1");
				// This position is the reference for both checks: after 1.6 s the walker is still
				// within 5 units of it, and by 3.1 s it has moved more than 5 units to the left.
				float x = walker.transform.position.x;
				Assert.NotNull(game.Find("Lightening(Clone)"));
				Assert.NotNull(game.Find("MgicRuneEffect(Clone)"));
				Assert.True((bool)game.Instance("EnemyContainerController").isPauseAllEnemies);
				// The strike would last 1 s, but not while the enemies are paralysed (2 s), shaking where they stand.
				game.Do("wait 1.5");
				Assert.InRange((float)walker.transform.position.x, x - 5f, x + 5f);
				Assert.NotNull(game.Find("Lightening(Clone)"));
				Assert.Null(game.Find("MgicRuneEffect(Clone)"));
				game.Do("wait 1.5");
				Assert.False((bool)game.Instance("EnemyContainerController").isPauseAllEnemies);
				Assert.True((float)walker.transform.position.x < x - 5f);
				Assert.Null(game.Find("Lightening(Clone)"));

				// The sky stands still while the game is paused.
				game.Do("tap PauseButton", "wait 0.5");
				// The sample is taken after the half-second wait, so the pause has taken hold
				// before the one-second comparison.
				turned = sky.localRotation.y;
				game.Do("wait 1");
				Assert.Equal(turned, (float)sky.localRotation.y);
				game.Do("tap ResumeButton", "wait 0.5");

			}
		}

		[Fact]
		public void TheBloodScreenEffectSplashesSevenTimesAndEachSplashFadesAway()
		{
			using (GameRun game = new GameRun())
			{
				game.Spawn("Prefabs/Effects/BloodScreenEffect");
				game.Do("wait 0.25");
				Assert.Null(game.Find("BloodScreenEffect(Clone)"));
				// Count covers active BloodEffect components; the spawner itself is already gone
				// at 0.25 s.
				Assert.Equal(7, game.Count("BloodEffect"));
				game.Do("wait 1.5");
				Assert.Equal(0, game.Count("BloodEffect"));
			}
		}

		[Fact]
		public void ExplosionsEndWithTheirParticlesAndCloudsLeaveTheScreen()
		{
			using (GameRun game = new GameRun())
			{
				game.StartRun();
				// This uses the same full gauge and drag as the lightning test, but with the
				// default save.
				game.Set("GameData.spGauge", 5f);
				game.Do("drag 0.5 0.3 0.5 0.6", "wait 0.1");
				Assert.NotNull(game.Find("Explosion(Clone)"));
				// Explosions come half a second apart, each gone a second after it came.
				game.Do("wait 1.5");
				Assert.Null(game.Find("Explosion(Clone)"));
				// The sword's looping glow stays.
				Assert.NotNull(game.Find("FireSwordEffect(Clone)"));

				dynamic cloud = game.Find("Cloud");
				float x = cloud.transform.position.x;
				game.Do("wait 1");
				Assert.True((float)cloud.transform.position.x < x);
				// A screen width past the left edge it is removed.
				dynamic past = game.Type("UnityEngine.Vector3").GetConstructor(new[] { typeof(float), typeof(float), typeof(float) }).Invoke(new object[] { -1500f, 0f, 0f });
				cloud.transform.position = past;
				game.Do("wait 0.1");
				Assert.Null(game.Find("Cloud"));
			}
		}
	}
}
