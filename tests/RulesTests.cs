/*
 * Checks the game's own classes by calling them directly once a shared scene is in place:
 * elemental damage, money bounds, the saved score table, weapon prices and ownership, stage
 * encounter timing, id maps, button input, the on/off switch, the Android bridge and
 * screen-percentage conversion. The static field prefsFile is set by BuildScene on first use.
 * BuildScene opens a fresh prefs file, builds the scene from the data folder beside the test
 * binaries and runs one frame. Tests that write prefs switch to a side file named after prefsFile
 * and reopen prefsFile as their last step, so other tests still see the shared prefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules the jobs rest on, called on the game's own classes in the scene that the player
	/// builds, here once for these tests.
	/// </summary>
	public class RulesTests
	{
		/// <summary>
		/// Set once when the class is first used; the Guid in the file name keeps separate runs
		/// from sharing a prefs file.
		/// </summary>
		static readonly string prefsFile = BuildScene();

		static string BuildScene()
		{
			string file = Path.Combine(Path.GetTempPath(), "game-test-rules-" + Guid.NewGuid() + ".json");
			PlayerPrefs.Open(file);
			Player.Scene.Build(Path.Combine(AppContext.BaseDirectory, "data"));
			Engine.Frame();
			return file;
		}

		public RulesTests()
		{
			// Reading prefsFile here forces the static initialiser to run, so the scene exists
			// before any test body starts.
			Assert.NotNull(prefsFile);
		}

		/// <summary>
		/// Callback target for the button test: it counts how many times the button called Pressed
		/// on its object, which is named by string in callBackMethod.
		/// </summary>
		public class Receiver : MonoBehaviour
		{
			public int presses;

			void Pressed(Button_Controller button)
			{
				presses++;
			}
		}

		/// <summary>
		/// With base damage 4, a hero element strong against the enemy's attribute doubles it to 8,
		/// a weak one halves it to 2, and enemy attribute 0 or a neutral pair leaves 4. For
		/// example, enemy 1 takes 8 from WATER, 2 from LIGHTENING and 4 from FIRE.
		/// </summary>
		[Theory]
		[InlineData(0, WeaponData.AttrType.FIRE, 4f)]
		[InlineData(1, WeaponData.AttrType.WATER, 8f)]
		[InlineData(2, WeaponData.AttrType.LIGHTENING, 8f)]
		[InlineData(3, WeaponData.AttrType.FIRE, 8f)]
		[InlineData(2, WeaponData.AttrType.FIRE, 2f)]
		[InlineData(3, WeaponData.AttrType.WATER, 2f)]
		[InlineData(1, WeaponData.AttrType.LIGHTENING, 2f)]
		[InlineData(1, WeaponData.AttrType.FIRE, 4f)]
		public void WaterBeatsFireLightningBeatsWaterFireBeatsLightning(int enemyAttr, WeaponData.AttrType heroAttr, float damage)
		{
			Assert.Equal(damage, CharacterWrapperAbstract.getElementalDmg(enemyAttr, heroAttr, 4));
		}

		[Fact]
		public void MoneyStartsAt500AndStaysBetweenZeroAndTheCap()
		{
			GameData data = GameData.GetInstance();
			// A fresh side file holds no saved money, so the first read gives the starting 500.
			PlayerPrefs.Open(prefsFile + ".money");
			Assert.Equal(500, data.getMoney());
			// 999000 plus 5000 goes past the cap, and the result is clamped to MAX_MONEY rather
			// than exceeding it.
			data.setMoney(999000);
			data.addMoney(5000);
			Assert.Equal(GameData.MAX_MONEY, data.getMoney());
			data.setMoney(1000);
			// Taking 2000 from 1000 stops at 0 instead of going negative.
			data.decrementMoney(2000);
			Assert.Equal(0, data.getMoney());
			// Reopens the shared prefs so later tests see the values the scene saved.
			PlayerPrefs.Open(prefsFile);
		}

		[Fact]
		public void TheScoreListKeepsTheTenBestBestFirst()
		{
			GameData data = GameData.GetInstance();
			PlayerPrefs.Open(prefsFile + ".scores");
			data.loadScoreCombo();
			// Twelve scores in mixed order, each saved with combo score / 10. Sorted, the two
			// lowest (20 and 10) fall outside the top ten and must drop out.
			int[] scores = { 50, 900, 10, 300, 700, 20, 80, 600, 40, 500, 30, 800 };
			foreach (int score in scores)
			{
				data.saveScoreCombo(score, score / 10);
			}
			// Reloading reads the table back from prefs, so the asserts check what was stored and
			// not only the list in memory.
			data.loadScoreCombo();
			Assert.Equal(10, GameData.scoreComboList.Count);
			Assert.Equal(new[] { 900, 800, 700, 600, 500, 300, 80, 50, 40, 30 }, GameData.scoreComboList.ConvertAll(s => s.score).ToArray());
			// Combo_0 belongs to the best entry: 900 was saved with combo 90.
			Assert.Equal(90, PlayerPrefs.GetInt("Combo_0"));
			// No eleventh slot is written for the dropped scores.
			Assert.False(PlayerPrefs.HasKey("Score_10"));
			PlayerPrefs.Open(prefsFile);
		}

		[Fact]
		public void WeaponsAreBoughtAtTenTimesTheCostUpgradedAtTheCostAndOwnedOnceSaved()
		{
			WeaponDataController weapons = WeaponDataController.GetInstance();
			PlayerPrefs.Open(prefsFile + ".weapons");
			// With no level argument, weapon 1's buy price is ten times its level-2 cost. Passing
			// 0 prices it from level 1 instead. An upgrade to level 3 costs that level's cost, not
			// ten times it.
			int levelTwoCost = weapons.getCurrentWeaponData(1, 2).cost;
			Assert.Equal(levelTwoCost * 10, weapons.getWeaponPrice(1, Menu_Shop.BUTTONTYPE_BUY));
			Assert.Equal(weapons.getCurrentWeaponData(1, 1).cost * 10, weapons.getWeaponPrice(1, Menu_Shop.BUTTONTYPE_BUY, 0));
			Assert.Equal(weapons.getCurrentWeaponData(1, 3).cost, weapons.getWeaponPrice(1, Menu_Shop.BUTTONTYPE_UPGRADE, 3));

			// On fresh prefs only weapon 0 is owned, yet unowned weapon 1 still reports level 1.
			Assert.True(weapons.hasWeapon(0));
			Assert.False(weapons.hasWeapon(1));
			Assert.Equal(1, weapons.getCurrentWeaponLevel(1));
			// Writing the saved level key directly is enough for hasWeapon and for the default
			// level used by getCurrentWeaponData.
			PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_WATER, 4);
			Assert.True(weapons.hasWeapon(1));
			Assert.Equal(4, weapons.getCurrentWeaponData(1).level);

			// In-game HP is the sum of the owned weapons' levels and does not go below zero.
			weapons.initInGameWeaponHp();
			// Owned levels are weapon 0 at 1 and weapon 1 at 4, so the pool is 1 + 4 = 5.
			Assert.Equal(5, weapons.loadInGameWeaponHp(0));
			// A hit of 7 against 5 HP clamps at 0.
			Assert.Equal(0, weapons.damaageInGameWeaponHp(7));
			// The maximum stays at the owned-level sum of 5 after the damage just taken.
			Assert.Equal(5, weapons.getMaxHpOnWeapon(2));
			PlayerPrefs.Open(prefsFile);
		}

		[Fact]
		public void EncountersSpreadOverTheStageWhichGrowsWhenTheyOverrunIt()
		{
			// A fixed seed makes the random gaps, and so the later equality checks, repeat from
			// run to run.
			UnityEngine.Random.seed = 7;
			StageData stage = new StageData();
			stage.stageTotalTime = 10f;
			stage.encountInterval = 5f;
			stage.attributedEnemyNum = 1;
			stage.enemyEncArray = new[] { 0, 5, 0 };
			stage.initNormalEnemyAppearTime();
			// A 10-second stage with a 5-second interval yields two encounters. Each gap lies
			// within 10% of the interval, between 4.5 and 5.5.
			Assert.Equal(2, stage.enemyEncountList.Count);
			float total = 0f;
			foreach (float gap in stage.enemyEncountList)
			{
				Assert.InRange(gap, 4.5f, 5.5f);
				total += gap;
			}
			// If the gaps add up past 10, the stage time becomes their sum plus 1; for example,
			// 5.2 + 5.1 gives 11.3. Otherwise it stays 10.
			Assert.Equal(total > 10f ? total + 1f : 10f, stage.stageTotalTime);

			stage.initAttributedEnemyAppearTime();
			Assert.Single(stage.attrEnemTimeList);
			// The call with true returns the first gap, and the next call with false still returns
			// that first gap. Each later false call then moves one step along the list.
			Assert.Equal(stage.enemyEncountList[0], stage.getRandomizedEncounterInterval(true));
			Assert.Equal(stage.enemyEncountList[0], stage.getRandomizedEncounterInterval(false));
			Assert.Equal(stage.enemyEncountList[1], stage.getRandomizedEncounterInterval(false));
			Assert.False(stage.canMakeEnemy());
			// The only nonzero entry of enemyEncArray is at index 1, and chooseEnemyPos returns 1.
			Assert.Equal(1, stage.chooseEnemyPos());
		}

		[Fact]
		public void AttributedEnemiesComeOnceAtTheirChosenTurn()
		{
			StageData stage = new StageData();
			// The attributed enemy is scheduled for encounter 1, so it is refused while
			// crntEnemyNum is 0.
			stage.attrEnemTimeList.Add(1);
			stage.crntEnemyNum = 0;
			Assert.False(stage.isAttrEnemyAppearEnabled());
			stage.crntEnemyNum = 1;
			Assert.True(stage.isAttrEnemyAppearEnabled());
			// A second query at the same count is refused, so the scheduled enemy appears once.
			Assert.False(stage.isAttrEnemyAppearEnabled());

			// Playing the stage again brings its attributed enemies again.
			stage.attributedEnemyNum = 1;
			stage.crntAttrEnemNum = 1;
			stage.enemyEncountList.Add(3f);
			// Re-initialising resets crntAttrEnemNum to 0, which lets the schedule run again.
			stage.initAttributedEnemyAppearTime();
			Assert.Equal(0, stage.crntAttrEnemNum);
		}

		[Fact]
		public void IdMapsKeepTheFirstOfARepeatedIdAndSkipTheInvalidOne()
		{
			// Four pairs with the ids a, empty, a and b. The empty id is the map's invalid id and
			// the second a is a repeat, so two entries remain, and a maps to the first pair.
			SoundPool.SoundKeyValuePair[] pairs = new SoundPool.SoundKeyValuePair[4];
			string[] ids = { "a", string.Empty, "a", "b" };
			for (int i = 0; i < pairs.Length; i++)
			{
				pairs[i] = new SoundPool.SoundKeyValuePair();
				pairs[i].ID = ids[i];
			}
			EL_IDMap<string, SoundPool.SoundKeyValuePair> map = new EL_IDMap<string, SoundPool.SoundKeyValuePair>(pairs, string.Empty);
			Assert.Equal(2, map.Count);
			Assert.Same(pairs[0], map.Get("a"));
			// An unknown id gives null rather than throwing.
			Assert.Null(map.Get("c"));

			StageDataList stages = GameData.GetInstance().stageDataList;
			// Builds the id-to-position lookup that getData reads.
			stages.initIdArrayPosHash();
			Assert.Equal(20, stages.getData(20).id);
			// Id 20 resolves, but 21 has no entry, and getData throws NullReferenceException for
			// it rather than returning null.
			Assert.Throws<NullReferenceException>(() => stages.getData(21));
		}

		[Fact]
		public void AButtonControllerCallsBackOnlyWhenReleasedOnIt()
		{
			// Borrows the title menu's GUI camera so that screen points map onto the button in the
			// GUI layer.
			Camera guiCamera = GUIManager.GetMenu("Menu_Title").GUICamera;
			Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
			GameObject buttonObject = new GameObject("TestButton");
			buttonObject.layer = Player.Scene.LAYER_GUI;
			buttonObject.transform.position = new Vector3(400f, 250f, 0f);
			buttonObject.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
			Button_Controller button = buttonObject.AddComponent<Button_Controller>();
			button.GUICamera = guiCamera;
			// The mask selects the LAYER_GUI bit that the button object was placed on.
			button.GUILayerMask = 1 << Player.Scene.LAYER_GUI;
			button.callBackObject = receiver.gameObject;
			button.callBackMethod = "Pressed";
			// The button centre's screen point, used as a touch position that lands on the button.
			Vector2 on = guiCamera.WorldToScreenPoint(buttonObject.transform.position);

			// A touch that begins off the button at (10, 10) and ends on it still counts as one
			// press, so the release position decides.
			Input.SetTouch(TouchPhase.Began, new Vector2(10f, 10f));
			Engine.Frame();
			Input.SetTouch(TouchPhase.Ended, on);
			Engine.Frame();
			Assert.Equal(1, receiver.presses);

			// A touch that begins on the button but ends off it adds nothing, so presses stays 1.
			Input.SetTouch(TouchPhase.Began, on);
			Engine.Frame();
			Input.SetTouch(TouchPhase.Ended, new Vector2(10f, 10f));
			Engine.Frame();
			Assert.Equal(1, receiver.presses);
			// Unity destroys objects at the end of a frame, hence the extra frame before leaving
			// the shared scene.
			UnityEngine.Object.Destroy(buttonObject);
			Engine.Frame();
		}

		[Fact]
		public void AnOnOffButtonFlipsItsPearlsAndLabel()
		{
			OnOffButton button = new GameObject("Switch").AddComponent<OnOffButton>();
			button.OnPearl = new GameObject("On");
			button.OffPearl = new GameObject("Off");
			button.text = new GameObject("Label").AddComponent<exSpriteFont>();
			// A new switch starts on. Each SetOnOff flips the state, the label text and which
			// pearl is active.
			Assert.True(button.isOn());
			button.SetOnOff();
			Assert.False(button.isOn());
			Assert.Equal("Off", button.text.text);
			Assert.True(button.OffPearl.activeSelf);
			Assert.False(button.OnPearl.activeSelf);
			button.SetOnOff();
			Assert.True(button.isOn());
			Assert.Equal("On", button.text.text);
			Assert.False(button.OffPearl.activeSelf);
			Assert.True(button.OnPearl.activeSelf);
		}

		[Fact]
		public void TheNativeBridgeCallsThePhonesHelpersAndUsesWhatTheyAnswer()
		{
			Native.RequestPurchase(ItemShop.ITEM_INDEX_GOLD2);
			// AndroidJavaClass records each call as text; the last entry shows which helper method
			// was reached and with what argument.
			Assert.EndsWith(".InAppBillingHelper.requestMarket(2)", AndroidJavaClass.calls[AndroidJavaClass.calls.Count - 1]);
			Native.TrackLevelCount(3);
			// Level 3 becomes the page path /L/3.
			Assert.EndsWith(".AnalyticsHelper.trackPageView(/L/3)", AndroidJavaClass.calls[AndroidJavaClass.calls.Count - 1]);
			Native.goReview();
			Assert.EndsWith(".AppHelper.goReview()", AndroidJavaClass.calls[AndroidJavaClass.calls.Count - 1]);

			// Canned answers are used here. Screen lock mode is parsed from the strings true and
			// false, and isAdsRemoved is true for 1 and false when no answer is set.
			AndroidJavaClass.answers["getScreenLockMode"] = "true";
			Assert.True(Native.getScreenLockMode());
			AndroidJavaClass.answers["getScreenLockMode"] = "false";
			Assert.False(Native.getScreenLockMode());
			AndroidJavaClass.answers["isAdsRemoved"] = 1;
			Assert.True(Native.IsAdsRemoved());
			AndroidJavaClass.answers.Remove("isAdsRemoved");
			Assert.False(Native.IsAdsRemoved());

			// A readable boot-time string parses to that DateTime and marks native time as
			// received. With no answer, the result is DateTime.MinValue and the flag is false.
			AndroidJavaClass.answers["getApplicationBootTime"] = "2026-12-13 10:30:00";
			Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), Native.GetApplicationBootTime());
			Assert.True(Native.IsNativeTimeReceived());
			AndroidJavaClass.answers.Remove("getApplicationBootTime");
			Assert.Equal(DateTime.MinValue, Native.GetApplicationBootTime());
			Assert.False(Native.IsNativeTimeReceived());
		}

		[Fact]
		public void PercentagesOfTheScreenBecomePixels()
		{
			// Half the width maps to x 480 and a quarter of the height to y 160.
			Assert.Equal(new Vector3(480f, 160f, 0f), PositionUtils.convertPercentage2WorldPos(0.5f, 0.25f));
		}
	}
}
