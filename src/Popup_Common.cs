/*
 * One confirmation popup used for three purposes, chosen by setting menuType before opening:
 * returning to the title from a pause, confirming a weapon purchase, and reporting a lack of
 * money. The AssignLocalizedStrings override sets the mode, locks the controllers underneath and
 * fills in the text. OnButtonPressed sends each press to the handler for the current type, and
 * OnClosed unlocks the shop menus for the two shop types. Opening disables the shop scroller and
 * closing re-enables it. Neither animation tweens; both callbacks run at once.
 */
using UnityEngine;

public class Popup_Common : EX2D_GUIController {

	public enum CommonMenuType {BACK2TITLE, SHOP, NOMONEY};
	
	public exSpriteFont commonText;
	public GameObject okButton;
	public GameObject cancelButton;
	public CommonMenuType menuType;
	public int shop_katanaType;
	public int shop_buyOrUpgrade;
	public ShopItemScroller scroller;
	
	public override void Open(string animationName){
		base.Open(animationName);
		// The scroller is used in every mode, including the title-return case, so the field must
		// be assigned even outside the shop.
		scroller.Enable = false;
	}
	public override void Close(string animationName){
		base.Close(animationName);
		scroller.Enable = true;
	}
	
	protected override void AssignLocalizedStrings(){
		
		switch (menuType) {
		case CommonMenuType.BACK2TITLE:
			// BACK2TITLE ties the popup to Game mode and locks both the game UI and the pause
			// popup, so only this popup takes input.
			enabledMode = GameManager.Mode.Game;
			GUIManager.GetGameUI().ControllerEnabled = false;
			GUIManager.GetPopup ("Popup_Pause").ControllerEnabled = false;

			cancelButton.SetActiveRecursively(true);
			displayBack2Title();
			break;
		case CommonMenuType.SHOP:
			enabledMode = GameManager.Mode.Menu;
			GUIManager.GetMenu ("Menu_Shop").ControllerEnabled = false;
			GUIManager.GetMenu ("Menu_BuyWeapon").GetComponent<Menu_BuyWeapon>().backButtonCollider.enabled = false;
			GUIManager.GetMenu ("Menu_BuyWeapon").ControllerEnabled = false;

			cancelButton.SetActiveRecursively(true);
			displayBuyItem();
			break;
		case CommonMenuType.NOMONEY:
			enabledMode = GameManager.Mode.Menu;
			GUIManager.GetMenu ("Menu_Shop").ControllerEnabled = false;

			// NOMONEY hides Cancel, leaving OK or Close as the ways out.
			cancelButton.SetActiveRecursively(false);
			displayNoMoney();
			break;
		default:
			break;
		}
	}
	
	protected override void PlayOpenAnimation(string animationName){
		base.PlayOpenAnimation(animationName);
		
		gameObject.transform.localPosition = Vector3.zero;
		
		if (animationName.Equals ("Default")) {
		}
		// OnOpened runs straight away, whatever the animation name.
		OnOpened();
	}
	
	public override void OnOpened(){
		base.OnOpened();
	}
	
	protected override void PlayCloseAnimation(string animationName){
		base.PlayCloseAnimation(animationName);
		OnClosed();
	}
	
	public override void OnClosed(){
		base.OnClosed();

		switch (menuType) {
		case CommonMenuType.BACK2TITLE:
			break;
		case CommonMenuType.SHOP:
		case CommonMenuType.NOMONEY:
			// SHOP and NOMONEY both restore Menu_Shop input, the Menu_BuyWeapon back-button
			// collider and Menu_BuyWeapon input. BACK2TITLE restores nothing here; its cancel path
			// re-enables the pause popup itself.
			GUIManager.GetMenu ("Menu_Shop").ControllerEnabled = true; 
			GUIManager.GetMenu ("Menu_BuyWeapon").GetComponent<Menu_BuyWeapon>().backButtonCollider.enabled = true;
		
			GUIManager.GetMenu ("Menu_BuyWeapon").ControllerEnabled = true;
			break;
		default:
			break;
		}
	}
	public override void OnButtonPressed( EX2D_Button iButton ){
		switch (menuType) {
		case CommonMenuType.BACK2TITLE:
			buttonBack2Title(iButton);
			break;
		case CommonMenuType.SHOP:
			buttonBuyButton(iButton);
			break;
		case CommonMenuType.NOMONEY:
			buttonNoMoneyButton(iButton);
			break;
		default:
			break;
		}
	}
	
	public void displayBuyItem (){
		commonText.text = GameString.GetString("Sure2Buy");
	}
	public void buttonBuyButton(EX2D_Button iButton){
		switch( iButton.name ){
		case "OKButton":
			WeaponData crntWeaponData = WeaponDataController.GetInstance().getCurrentWeaponData (shop_katanaType);
			// The price is looked up for the next level and deducted before buyOrUpgrade runs. For
			// example, a weapon at level 2 is charged the level-3 price. decrementMoney keeps the
			// saved balance at 0 or above.
			int price = WeaponDataController.GetInstance ().getWeaponPrice (shop_katanaType, shop_buyOrUpgrade, crntWeaponData.level + 1);
			GameData.GetInstance ().decrementMoney (price);
			ControllerEnabled = false;
			Menu_BuyWeapon buyMenu = GUIManager.GetMenu ("Menu_BuyWeapon").GetComponent<Menu_BuyWeapon> ();
			buyMenu.buyOrUpgrade(shop_katanaType, shop_buyOrUpgrade);
			GUIManager.GetMenu ("Menu_Shop").GetComponent<Menu_Shop>().updateWeaponListItemInfo(shop_katanaType);
			GUIManager.GetPopup ("Popup_Common").Close("None");
			break;
		case "CloseButton":
		case "CancelButton":
			ControllerEnabled = false;
			Close("None");
			break;
		default:
			break;
		}
	}
	
	public void displayNoMoney (){
		commonText.text = "Not enough money";
	}
	public void buttonNoMoneyButton(EX2D_Button iButton){
		switch( iButton.name ){
		case "OKButton":
		case "CloseButton":
		case "CancelButton":
		ControllerEnabled = false;
		Close("None");
			break;
		default:
			break;
		}
	}
	public void displayBack2Title () {
		commonText.text = "Back to Title?";
	}
	public void buttonBack2Title(EX2D_Button iButton){
		switch( iButton.name ){
		case "OKButton":
			ControllerEnabled = false;
			// Only a run that earned money is recorded, with earned money saved as the score and
			// maxCombo as the combo.
			if(GameData.earnedMoney > 0){
				int earnedmoney = GameData.earnedMoney;
				int combo = GameData.maxCombo;
				GameData.GetInstance().saveScoreCombo(earnedmoney, combo);
			}
		
			SoundPool.StopBGM();

			// The title opens with no animation before the pause popup closes. Characters are
			// unloaded, and waitAndDestroyAll is given 1 second.
			GUIManager.GetMenu("Menu_Title").Open("None");
			GUIManager.GetPopup("Popup_Pause").Close("Default");
			GameManager.GetInstance().unloadAllCharacter();
			GameManager.GetInstance().waitAndDestroyAll(1f);

			GUIManager.GetPopup("Popup_Common").Close("Default");
			
			break;
		case "CloseButton":
		case "CancelButton":
			ControllerEnabled = false;
			// Cancel gives input back to the pause popup, which was locked when this popup was set
			// up.
			GUIManager.GetPopup ("Popup_Pause").ControllerEnabled = true;
			Close("None");
			break;
		default:
			break;
		}
	}
}
