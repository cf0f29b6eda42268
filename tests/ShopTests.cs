/*
 * Checks the shop through GameRun: the gold and weapon lists, scrolling, gold bought through the
 * billing bridge, and confirmed weapon upgrades. Pref reads -1 where nothing has been saved, as
 * the asserts after a cancel show, and the shop still shows 500 gold then. Upgrades pay the next
 * level's cost only after a confirmation popup, and a price above the money held gets a one-button
 * notice.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		[Fact]
		public void ShopListsGoldAndWeaponsScrollsAndGoesBack()
		{
			using (GameRun game = new GameRun())
			{
				string screen = game.Screen("tap ShopButton", "wait 0.5");
				Assert.DoesNotContain("Menu_Title", screen);
				Assert.Contains("MoneyText: 500 gold", screen);
				Assert.Contains("WeaponTitle: 1000 gold", screen);
				Assert.Contains("[ButtonKoban_2000]", screen);

				// Dragging down at the top stays at the top.
				game.Do("drag 0.5 0.6 0.5 0.3", "wait 1");
				Assert.Equal(0f, (float)game.Find("WeaponListContainer").transform.localPosition.y);

				// Dragging upward scrolls the gold rows out of view and brings up the remove-ads
				// and sword rows.
				screen = game.Screen("drag 0.5 0.3 0.5 0.6", "wait 1");
				Assert.DoesNotContain("1000 gold", screen);
				Assert.Contains("WeaponTitle: Remove Advertisement", screen);
				Assert.Contains("WeaponTitle: Ignis, Sword of Flame | Level: 1 | Attack: 2 | Speed: 1 | HP: 10 | [UpgradeButton_0]", screen);
				Assert.Contains("WeaponTitle: Aqua, Sword of Water", screen);

				screen = game.Screen("tap BackButton", "wait 0.5");
				Assert.Contains("Menu_Title", screen);
				Assert.DoesNotContain("Menu_Shop", screen);

				// A second visit refreshes the seven rows instead of adding more.
				game.Do("tap ShopButton", "wait 0.5");
				Assert.Equal(7, (int)game.Find("WeaponListContainer").transform.childCount);
			}
		}

		[Fact]
		public void BuyingGoldAsksBillingWhichAnswersUnpaidUnlessATestPays()
		{
			using (GameRun game = new GameRun())
			{
				game.Do("tap ShopButton", "wait 0.5", "tap ButtonKoban_1000");
				List<string> calls = (List<string>)game.Get("UnityEngine.AndroidJavaClass.calls");
				Assert.EndsWith("InAppBillingHelper.requestMarket(1)", calls[calls.Count - 1]);
				// Billing answers unpaid here, so money is either unsaved (-1, shown as 500) or
				// still 500.
				Assert.Equal(500, game.Pref("money") < 0 ? 500 : game.Pref("money"));
				Assert.Contains("MoneyText: 500 gold", game.Do("screen"));

				// Listing every product id as paid makes the same taps succeed: 500 + 1000 = 1500,
				// then plus 5000 = 6500.
				game.Set("UnityEngine.AndroidJavaClass.paidItems", new[] { "adsremover", "gold1000", "gold2000", "gold5000", "gold10000" });
				Assert.Contains("MoneyText: 1500", game.Screen("tap ButtonKoban_1000"));
				Assert.Equal(1500, game.Pref("money"));
				Assert.Contains("MoneyText: 6500", game.Screen("tap ButtonKoban_5000"));
			}
		}

		[Fact]
		public void UpgradingAWeaponTakesTheNextLevelsCostAfterConfirming()
		{
			using (GameRun game = new GameRun())
			{
				string screen = game.Screen("tap ShopButton", "wait 0.5", "drag 0.5 0.3 0.5 0.6", "wait 1", "tap UpgradeButton_0", "wait 0.5");
				Assert.Contains("Menu_BuyWeapon", screen);
				Assert.Equal(20, (int)game.Find("WeaponListContainer").transform.childCount);
				Assert.Contains("Level: Level 1 | Attack: 2 | Speed: 1 | Special: Explosion I | Cost: 0 | (WeaponImage firesword_s)", screen);
				// Level 1 is owned at cost 0, and the first unowned level, 2, costs 150 and
				// carries the Buy button.
				Assert.Contains("Cost: 150 | (NoWeaponImage) | [BuyButton]", screen);

				screen = game.Screen("tap BuyButton");
				string sure2Buy = (string)game.Type("GameString").GetMethod("GetString").Invoke(null, new object[] { "Sure2Buy" });
				Assert.Contains("CommonText: " + sure2Buy, screen);
				Assert.Contains("[CancelButton]", screen);

				game.Do("tap CancelButton");
				// Cancelling writes nothing: neither the level pref nor the money pref is saved.
				Assert.Equal(-1, game.Pref("WeaponLvl_0"));
				Assert.Equal(-1, game.Pref("money"));

				// OK pays 150, so 500 − 150 = 350, and the Buy button moves to level 3 at 300.
				screen = game.Screen("tap BuyButton", "tap OKButton");
				Assert.Equal(2, game.Pref("WeaponLvl_0"));
				Assert.Equal(350, game.Pref("money"));
				Assert.Contains("Cost: 150 | (WeaponImage firesword_s)", screen);
				Assert.Contains("Cost: 300 | (NoWeaponImage) | [BuyButton]", screen);
				Assert.Contains("MoneyText: 350", screen);

				// 350 pays for level 3 (300) but not level 4 (510).
				game.Do("tap BuyButton", "tap OKButton");
				screen = game.Screen("tap BuyButton");
				// After level 3, 350 − 300 leaves 50, so level 4 is refused with a one-button
				// notice.
				Assert.Contains("CommonText: Not enough money", screen);
				Assert.DoesNotContain("[CancelButton]", screen);
				screen = game.Screen("tap OKButton");
				Assert.DoesNotContain("Popup_Common", screen);
				Assert.Equal(3, game.Pref("WeaponLvl_0"));
				Assert.Equal(50, game.Pref("money"));

				screen = game.Screen("tap BackButton", "wait 0.5");
				Assert.Contains("WeaponTitle: Ignis, Sword of Flame | Level: 3 | Attack: 3 | Speed: 1.08 | HP: 14", screen);
			}
		}
	}
}
