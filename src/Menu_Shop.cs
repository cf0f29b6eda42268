/*
 * Shop menu with one scrolling list: four gold or ad-removal purchase rows first, then one
 * upgradeable row per weapon from WeaponDataController. The first AssignLocalizedStrings call
 * builds all rows and sets isInitiated; later calls only rename buttons and hide price labels
 * again on the existing rows. Row buttons are named with a type prefix plus an index or amount.
 * OnButtonPressed splits those names to request an in-app purchase or to open Menu_BuyWeapon for a
 * weapon. Buying and upgrading write weapon levels to PlayerPrefs, and buyOrUpgrade then refreshes
 * the affected row and the money label.
 */
using UnityEngine;
using System.Collections.Generic;


public class Menu_Shop : EX2D_GUIController {
	
	/////////////////////////////////////////////////////////////////////
	// Objects & UI Contents
	/////////////////////////////////////////////////////////////////////
	public ShopItemScroller weaponListContainer;
	public exClipping clippingArea;
	
	/// <summary>
	/// Values passed as the buyOrUpgrade selector and to getWeaponPrice, and returned by
	/// setButtonNames.
	/// </summary>
	public const int BUTTONTYPE_BUY = 0;
	public const int BUTTONTYPE_UPGRADE = 1;
	public const int BUTTONTYPE_HIDE = 2;
	
	/// <summary>
	/// Purchase rows and weapon rows are kept apart; weaponListItemList positions must equal the
	/// katana type, because buyOrUpgrade, setNextLevelInfo and updateWeaponListItemInfo index it
	/// directly.
	/// </summary>
	public List<GameObject> goldListItemList = new List<GameObject>();
	public List<GameObject> weaponListItemList = new List<GameObject>();

	/// <summary>
	/// Vertical spacing of every row; the first SHOPITEM_NUM slots hold the purchase rows, so
	/// weapon rows start at y -800.
	/// </summary>
	public const float WEAPONLISTITEM_HEIGHT = 200f;
	public const int SHOPITEM_NUM = 4;

	
	/// <summary>
	/// Set after the first build so that reopening the shop reuses the rows instead of creating
	/// duplicates.
	/// </summary>
	public bool isInitiated;

	public exSpriteFont currentMoneyText;
	
	/////////////////////////////////////////////////////////////////////
	// Vars
	/////////////////////////////////////////////////////////////////////	
	
	public static int WEAPONMAX_LEVEL = 20;

	/////////////////////////////////////////////////////////////////////
	// Initializations
	/////////////////////////////////////////////////////////////////////

	
	public override void Open(string animationName)
   {
	  base.Open(animationName);
	  // Row height and row count are handed to the scroller on every Open.
	  weaponListContainer.itemHeight = WEAPONLISTITEM_HEIGHT;
	  weaponListContainer.itemNum = SHOPITEM_NUM;
		  
	}
	
	public override void Close(string animationName)
   {
	  base.Close(animationName);
   }
   
   /////////////////////////////////////////////////////////////////////
	// MAIN-ROUTINES
	/////////////////////////////////////////////////////////////////////
   
   override protected void AssignLocalizedStrings(){
		currentMoneyText.text = GameData.GetInstance().getMoney()+" gold";

	   if(!isInitiated){
		   // Purchase rows take positions 0 to 3; the last one is the ad remover, for which the
		   // amount argument is not shown.
		   initShopItem(0,1000,100);
		   initShopItem(1,2000,200);
		   initShopItem(2,5000,500);
		   initShopItem(3,5000,500,true);

		   initWeapon();
		   		   
		   isInitiated = true;
	   }
	   else{
		  
		   // On second and later opens ownership may have changed, so button names and types are
		   // recomputed on the rows built the first time.
		   initWeaponSecondTime();
		   
		   initShopItemsSecondTime();
	   }
   }
   
   override protected void PlayOpenAnimation(string animationName){
        base.PlayOpenAnimation(animationName);
		this.gameObject.transform.localPosition = Vector3.zero;
		if(animationName.Equals("Default")){
			this.gameObject.transform.localScale = new Vector3(0f,0f,1f);
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time",0.3f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeInExpo, 
										 "oncompletetarget", this.gameObject, "oncomplete", "OnOpened"));
		}
   }
	
	override public void OnOpened(){
	   base.OnOpened();
	   // The title menu is closed only after the shop has finished opening.
	   GUIManager.GetMenu("Menu_Title").Close("None");
	}
	
	override protected void PlayCloseAnimation(string animationName){
        base.PlayCloseAnimation(animationName);
		if( animationName.Equals("Default")){
			iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0f,0f,0f), "time",0.3f,  "looptype", iTween.LoopType.none, "easetype", iTween.EaseType.easeOutExpo, 
							"oncompletetarget", this.gameObject, "oncomplete", "OnClosed"));
					
		}
   }
	
	override public void OnClosed(){
		base.OnClosed();
		Resources.UnloadUnusedAssets();
	}

	override public void OnButtonPressed(EX2D_Button iButton)
   {
		if(iButton.name == "BackButton"){
			GUIManager.Open("Menu_Title","None");
			Close("Default");
		}
		else{

		// Names are split on '_': "UpgradeButton_1" gives type 1, and "ButtonKoban_2000" gives
		// tokens[1] "2000", used as the purchase id "gold2000".
		string[] tokens = iButton.name.Split('_');
		int buttonWeaponType = 0;
		// Only Buy and Upgrade names carry a weapon index; for other names the type stays 0.
		if(iButton.name.Contains("BuyButton") || iButton.name.Contains("UpgradeButton")){
		  	buttonWeaponType = System.Convert.ToInt32(tokens[1]);
		}

		if(tokens[0].Contains("ButtonKoban")){
			Debug.Log("gold"+tokens[1]);
			ItemShop.requestPurchase("gold"+tokens[1]);
		}
		else if(tokens[0].Contains("ButtonAdRemover")){
			ItemShop.requestPurchase("adsremover");
		}
		else if(tokens[0].Contains("BuyButton")){
		  	// Menu_BuyWeapon is given the katana type before it opens; the buy and upgrade
		  	// branches differ only in that upgrade also clears this menu's ControllerEnabled.
		  	GUIManager.GetMenu("Menu_BuyWeapon").GetComponent<Menu_BuyWeapon>().katanaType = buttonWeaponType;
		  	GUIManager.Open("Menu_BuyWeapon","None");
	  	}
	  	else if(tokens[0].Contains("UpgradeButton")){
			ControllerEnabled = false;
			GUIManager.GetMenu("Menu_BuyWeapon").GetComponent<Menu_BuyWeapon>().katanaType = buttonWeaponType;
		  	GUIManager.Open("Menu_BuyWeapon","None");
	  	}
		}
   }
   
   
   	bool canBuyOrUpgradeWeapon(int katanaType, int buyOrUpgrade){
   		WeaponData weaponData =WeaponDataController.GetInstance().getCurrentWeaponData(katanaType);
   		// The price is looked up for the level after the current one; the result is true when
   		// money covers it exactly, for example 500 money against a 500 price.
   		int weaponPrice = WeaponDataController.GetInstance().getWeaponPrice(katanaType,buyOrUpgrade, weaponData.level+1);
   		int currentMoney = GameData.GetInstance().getMoney();
   		
   		if(currentMoney - weaponPrice >= 0){
   			return true;
   		}
   		else{
   			return false;
   		}
   	}
   
   	public void buyOrUpgrade(int katanaType,int buyOrUpgrade){

   		// Buy sets the weapon to level 1 if it had no level, then renames the row's button to
   		// Upgrade; both paths then redraw the row's stats from the new level.
   		switch(buyOrUpgrade){
   		case BUTTONTYPE_BUY:
   			buyButtonAction(katanaType);
   			setButtonNames(weaponListItemList[katanaType],katanaType);
	   		setNextLevelInfo(katanaType);
   			break;
   		case BUTTONTYPE_UPGRADE:
   			upgradeButtonAction(katanaType);
   			setNextLevelInfo(katanaType);
   			break;
   		}
   		
   		// The money label is rewritten from the saved total after the action, without the " gold"
   		// suffix used in AssignLocalizedStrings.
   		currentMoneyText.text = string.Empty+ GameData.GetInstance().getMoney();
   	}
   /////////////////////////////////////////////////////////////////////
   // init
   /////////////////////////////////////////////////////////////////////
	
	void initShopItem(int pos, int kobanAmount, int price, bool isAdRemover = false){
		GameObject weaponListItemPrefab = Resources.Load("Prefabs/WeaponListItemPrefab", typeof(GameObject)) as GameObject;
		
		GameObject weaponListItemObj = Instantiate(weaponListItemPrefab) as GameObject;
		if(!isAdRemover){
			// Gold rows show the amount, for example "1000 gold"; the ad remover row gets its own
			// title at a smaller scale.
			weaponListItemObj.GetComponent<WeaponListItem>().weaponTitle.text = string.Empty+kobanAmount+" gold";
			weaponListItemObj.GetComponent<WeaponListItem>().weaponTitle.scale = new Vector2(0.6f,0.6f);
		}
		else{
			weaponListItemObj.GetComponent<WeaponListItem>().weaponTitle.text = "Remove Advertisement";
			weaponListItemObj.GetComponent<WeaponListItem>().weaponTitle.scale = new Vector2(0.4f,0.4f);
		}
		weaponListItemObj.GetComponent<WeaponListItem>().weaponTitle.transform.localPosition = new Vector3(-107.4239f,45.47498f,-10);
		weaponListItemObj.GetComponent<WeaponListItem>().priceTitle.transform.localPosition = new Vector3(-29.34167f,-2.27002f,-10);
		weaponListItemObj.GetComponent<WeaponListItem>().priceTitle.text = "Go to Google Play" ;
		weaponListItemObj.GetComponent<WeaponListItem>().priceTitle.scale = new Vector2(0.4f,0.4f);

		
		// These rows show the priceTitle text and no numeric price.
		weaponListItemObj.GetComponent<WeaponListItem>().priceValue.gameObject.SetActiveRecursively(false);

		if(!isAdRemover){
			// The icon prefab path is built from the amount, so each amount passed in needs a
			// matching prefab, for example Prefabs/ShopItems/Koban1000.
			GameObject kobanModel = Resources.Load("Prefabs/ShopItems/Koban"+kobanAmount, typeof(GameObject)) as GameObject;
			GameObject kobanObj = Instantiate(kobanModel) as GameObject;
			kobanObj.transform.parent = weaponListItemObj.GetComponent<WeaponListItem>().transform;
			kobanObj.transform.localPosition = new Vector3(-80,-20,-10);
		}
		else{
			GameObject kobanModel = Resources.Load("Prefabs/ShopItems/AdRemoverIcon", typeof(GameObject)) as GameObject;
			GameObject kobanObj = Instantiate(kobanModel) as GameObject;
			kobanObj.transform.parent = weaponListItemObj.GetComponent<WeaponListItem>().transform;
			kobanObj.transform.localPosition = new Vector3(-80,-22.05011f,-10);
			
		}

		weaponListItemObj.transform.parent = weaponListContainer.transform;
		// A row at position pos sits pos row heights down: pos 2 gives y -400.
		weaponListItemObj.transform.localPosition = new Vector3(0,-1*WEAPONLISTITEM_HEIGHT*(pos),0);
		weaponListItemObj.transform.localScale = Vector3.one;
		
		if(!isAdRemover){
			// The name encodes the amount for OnButtonPressed, which turns ButtonKoban_1000 into
			// the purchase id gold1000.
			weaponListItemObj.GetComponent<WeaponListItem>().buyButton.name = "ButtonKoban_"+kobanAmount;
		}
		else{
			weaponListItemObj.GetComponent<WeaponListItem>().buyButton.name = "ButtonAdRemover";
		}
		
		weaponListItemObj.GetComponent<WeaponListItem>().buyButton.GetComponent<EX2D_Button>().CallBackClass = this.gameObject;
		
		
		// The weapon stat fields of the shared row prefab are hidden for purchase rows.
		weaponListItemObj.GetComponent<WeaponListItem>().undisplayWeaponInfo();
		
		goldListItemList.Add(weaponListItemObj);
		
	}
	
	void initWeapon(){

		GameObject weaponListItemPrefab = Resources.Load("Prefabs/WeaponListItemPrefab", typeof(GameObject)) as GameObject;
		
		// One row per entry in weaponDataListList; the loop index serves as the katana type
		// throughout, which fixes the order of weaponListItemList.
		for(int i = 0; i < WeaponDataController.GetInstance().weaponDataListList.Length; i++ ){
		

			GameObject weaponListItemObj = Instantiate(weaponListItemPrefab) as GameObject;
			WeaponData weaponData = 	WeaponDataController.GetInstance().getCurrentWeaponData(i);

			weaponListItemObj.GetComponent<WeaponListItem>().weaponTitle.text = WeaponDataController.GetInstance().getWeaponFullName(i);
			weaponListItemObj.GetComponent<WeaponListItem>().levelValue.text = ""+weaponData.level;
			weaponListItemObj.GetComponent<WeaponListItem>().atkValue.text = ""+weaponData.attack;
			weaponListItemObj.GetComponent<WeaponListItem>().spdValue.text = ""+ weaponData.speed;
			
			weaponListItemObj.GetComponent<WeaponListItem>().priceValue.gameObject.SetActive(false);
			weaponListItemObj.GetComponent<WeaponListItem>().priceTitle.gameObject.SetActive(false);

			
			weaponListItemObj.GetComponent<WeaponListItem>().hpValue.text = ""+weaponData.health;
			
			weaponListItemObj.GetComponent<WeaponListItem>().setWeaponImage(i);
			
			weaponListItemObj.transform.parent = weaponListContainer.transform;
			// Weapon i sits after the four purchase rows: weapon 0 at y -800 and weapon 1 at y
			// -1000.
			weaponListItemObj.transform.localPosition = new Vector3(0,-1*WEAPONLISTITEM_HEIGHT*(i+SHOPITEM_NUM),0);
			weaponListItemObj.transform.localScale = Vector3.one;
			
			int buyOrUpgradeValue = 	setButtonNames(weaponListItemObj,i);
			if(buyOrUpgradeValue == BUTTONTYPE_BUY){
				// For weapons not yet owned, the price for level argument 2 is written into the
				// price label.
				int buyPrice = WeaponDataController.GetInstance().getWeaponPrice(i,BUTTONTYPE_BUY,2);
				weaponListItemObj.GetComponent<WeaponListItem>().priceValue.text = ""+buyPrice;
			}

			weaponListItemList.Add(weaponListItemObj);
		}
		
	}
	
	void initWeaponSecondTime(){

		for(int i = 0; i < WeaponDataController.GetInstance().weaponDataListList.Length; i++ ){
			// Relies on initWeapon having filled weaponListItemList in katana type order.
			setButtonNames(weaponListItemList[i],i);
		}
		
	}
	
	void initShopItemsSecondTime(){
		for(int i = 0; i < goldListItemList.Count; i++){
			// On reopen, purchase rows only need their price label hidden again.
			goldListItemList[i].GetComponent<WeaponListItem>().priceValue.gameObject.SetActiveRecursively(false);
		}
		
	}
	
	/// <summary>
	/// Names the row's button Buy or Upgrade by ownership and returns BUTTONTYPE_BUY or
	/// BUTTONTYPE_UPGRADE to match.
	/// </summary>
	public int setButtonNames(GameObject weaponListItem, int katanaType){
		// Ownership picks the button name; the weapon index after '_' is what OnButtonPressed
		// parses back.
		bool isBuyed = WeaponDataController.GetInstance().hasWeapon(katanaType);
		int weaponCurrentLevel = WeaponDataController.GetInstance().getCurrentWeaponLevel(katanaType);
		
		// At or above WEAPONMAX_LEVEL the button's active state is left as it is; below it the
		// button is turned on.
		if(weaponCurrentLevel >= Menu_Shop.WEAPONMAX_LEVEL){
			
		}
		else{
			weaponListItem.GetComponent<WeaponListItem>().buyButton.gameObject.SetActiveRecursively(true);
		}			
		
		// Starts as upgrade and switches to buy only when the weapon is not owned.
		int buyOrUpgradeValue = BUTTONTYPE_UPGRADE;
		if(isBuyed){
			weaponListItem.GetComponent<WeaponListItem>().buyButton.name = "UpgradeButton_"+katanaType;
			weaponListItem.GetComponent<WeaponListItem>().changeBuy2Upgrade();
		}
		else{
			weaponListItem.GetComponent<WeaponListItem>().buyButton.name = "BuyButton_"+katanaType;
			buyOrUpgradeValue = BUTTONTYPE_BUY;
		}
		weaponListItem.GetComponent<WeaponListItem>().buyButton.GetComponent<EX2D_Button>().CallBackClass = this.gameObject;

		weaponListItem.GetComponent<WeaponListItem>().priceTitle.gameObject.SetActive(false);
		weaponListItem.GetComponent<WeaponListItem>().priceValue.gameObject.SetActive(false);
		
		weaponListItem.GetComponent<WeaponListItem>().setWeaponImage(katanaType);
		
		return buyOrUpgradeValue;
		
	}
	
	public void updateWeaponListItemInfo(int katanaType){
		// Redraws a weapon row from current data, using katanaType directly as the index into
		// weaponListItemList.
		GameObject weaponListItem = weaponListItemList[katanaType].gameObject;	
		
		WeaponData weaponData = 	WeaponDataController.GetInstance().getCurrentWeaponData(katanaType);
					
		weaponListItem.GetComponent<WeaponListItem>().weaponTitle.text = WeaponDataController.GetInstance().getWeaponFullName(katanaType);
		weaponListItem.GetComponent<WeaponListItem>().levelValue.text = ""+weaponData.level;
		
		weaponListItem.GetComponent<WeaponListItem>().atkValue.text = ""+weaponData.attack;
		weaponListItem.GetComponent<WeaponListItem>().spdValue.text = ""+ weaponData.speed;
		
		weaponListItem.GetComponent<WeaponListItem>().priceValue.gameObject.SetActive(false);
		weaponListItem.GetComponent<WeaponListItem>().priceTitle.gameObject.SetActive(false);
		
		
		weaponListItem.GetComponent<WeaponListItem>().hpValue.text = ""+weaponData.health;
		
		weaponListItem.GetComponent<WeaponListItem>().setWeaponImage(katanaType);
	}
	
   /////////////////////////////////////////////////////////////////////
   // BUY
   /////////////////////////////////////////////////////////////////////
	
	public void buyButtonAction(int buttonWeaponType){
			
		// Only water and lightening have a buy case; any other type changes nothing here.
		switch(buttonWeaponType){

		case WeaponCollisionController.KATANATYPE_WATER:
			// A missing key reads as -1, so level 1 is written only the first time; buying a
			// weapon already owned leaves its level as it is.
			if(PlayerPrefs.GetInt(WeaponDataController.WEAPONLEVEL_WATER,-1) < 0 ){
				PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_WATER,1);
				PlayerPrefs.Save();
			}
			
			break;

		case WeaponCollisionController.KATANATYPE_LIGHTENING:
			if(PlayerPrefs.GetInt(WeaponDataController.WEAPONLEVEL_LIGHTENING,-1) < 0 ){
				PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_LIGHTENING,1);
				PlayerPrefs.Save();
			}
			
			break;
		}
		
	}
	
   /////////////////////////////////////////////////////////////////////
   // UPGRADE
   /////////////////////////////////////////////////////////////////////	
	
	// When the upgrade button is pressed
	public void upgradeButtonAction(int buttonWeaponType){
		int currentWeaponLevel = WeaponDataController.GetInstance().getCurrentWeaponLevel(buttonWeaponType);
		// Clamped to 1 through WEAPONMAX_LEVEL: level 5 becomes 6, level 20 stays 20, and a level
		// of 0 or below becomes 1.
		int weaponUpgradeLevel = Mathf.Clamp(currentWeaponLevel+1,1,WEAPONMAX_LEVEL);
		
		switch(buttonWeaponType){
		case WeaponCollisionController.KATANATYPE_FIRE:
			PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_FIRE,weaponUpgradeLevel);
			break;
		case WeaponCollisionController.KATANATYPE_WATER:
			PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_WATER,weaponUpgradeLevel);
			break;
		case WeaponCollisionController.KATANATYPE_LIGHTENING:
			PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_LIGHTENING,weaponUpgradeLevel);
			break;
		}
		
		
		// Save runs for any type, even one with no case above.
		PlayerPrefs.Save();
		
	}
	
   // display the stats of the weapon's current level
   public void setNextLevelInfo(int katanaType){
   		int weaponCurrentLevel = WeaponDataController.GetInstance().getCurrentWeaponLevel(katanaType);
   		
   		// Levels above WEAPONMAX_LEVEL leave the row unchanged; exactly at the maximum the stats
   		// are shown and the button is hidden.
   		if(weaponCurrentLevel <= Menu_Shop.WEAPONMAX_LEVEL){
   			WeaponData weaponDataChoosen = 	WeaponDataController.GetInstance().getCurrentWeaponData(katanaType,weaponCurrentLevel);
   			weaponListItemList[katanaType].GetComponent<WeaponListItem>().levelValue.text = ""+weaponDataChoosen.level;
					
			weaponListItemList[katanaType].GetComponent<WeaponListItem>().atkValue.text = ""+weaponDataChoosen.attack;
			weaponListItemList[katanaType].GetComponent<WeaponListItem>().spdValue.text = ""+ weaponDataChoosen.speed;
			
			weaponListItemList[katanaType].GetComponent<WeaponListItem>().priceValue.gameObject.SetActive(false);
			weaponListItemList[katanaType].GetComponent<WeaponListItem>().priceTitle.gameObject.SetActive(false);
			
			
			weaponListItemList[katanaType].GetComponent<WeaponListItem>().hpValue.text = ""+weaponDataChoosen.health;
			
			if(weaponCurrentLevel == Menu_Shop.WEAPONMAX_LEVEL){
				weaponListItemList[katanaType].GetComponent<WeaponListItem>().buyButton.SetActiveRecursively(false);
			}
			else{
				weaponListItemList[katanaType].GetComponent<WeaponListItem>().buyButton.SetActiveRecursively(true);
			}
		}
   }
}
