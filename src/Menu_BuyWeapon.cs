/*
 * Shop screen listing every level of one katana type. When its strings are assigned it shows the
 * player's money and builds the list: one prefab row per level, spaced 160 units apart under the
 * scroller. Only the next unowned level has a buy button, and owned levels show their picture.
 * Pressing a button opens the common popup in shop mode if the player can afford the next level,
 * or in no-money mode if not. buyOrUpgrade saves the new level and moves the buy button down one
 * row. Closing destroys the rows and unloads unused assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_BuyWeapon : EX2D_GUIController
{

	public const int BUTTONTYPE_BUY = 0;
	public const int BUTTONTYPE_UPGRADE = 1;
	public const int BUTTONTYPE_HIDE = 2;
    public const float WEAPONLISTITEM_HEIGHT = 160.0f;

    public const int SHOPITEM_NUM = 20;

    /// <summary>
    /// upgradeButtonAction clamps levels to this value. setNextLevelInfo indexes rows up to this
    /// value, while initShopItem builds its rows from Menu_Shop.WEAPONMAX_LEVEL.
    /// </summary>
    public static int WEAPONMAX_LEVEL = 20;

	public List<GameObject> goldListItemList = new List<GameObject>();
	/// <summary>
	/// Rows keyed by weapon level starting at 1, not by list position.
	/// </summary>
	public Dictionary<int, ItemShopItem> weaponListItemList = new Dictionary<int, ItemShopItem>();
	
	public ShopItemScroller weaponListContainer;
	public exClipping clippingArea;
	
	public bool isInitiated = false;
    public exSpriteFont currentMoneyText;

	/// <summary>
	/// The katana type whose list, prices and saved level this menu uses.
	/// </summary>
	public int katanaType;

	public ItemShopItem pressedShopItem;

	public BoxCollider backButtonCollider;
	
	public override void Open(string animationName)
	{
        
        base.Open(animationName);
		// The scroller is given the row height and the row count on every open.
		weaponListContainer.itemHeight = WEAPONLISTITEM_HEIGHT;
        weaponListContainer.itemNum = SHOPITEM_NUM;
	}

	public override void Close(string animationName)
	{
        
        base.Close(animationName);
	}

	protected override void AssignLocalizedStrings()
	{
		// Besides the money label, this builds the whole row list, so the rows are recreated on
		// each open and destroyed again in OnClosed.
		currentMoneyText.text = GameData.GetInstance().getMoney() + " gold";
		initShopItem();
	}
	
	protected override void PlayOpenAnimation(string animationName)
	{
		base.PlayOpenAnimation(animationName);
		
		this.gameObject.transform.localPosition = Vector3.zero;
		
		// "Default" grows the menu from zero scale to full over 0.3 s, and iTween then calls
		// OnOpened by name. Other animation names skip the tween.
		if (animationName.Equals("Default"))
		{
			this.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			iTween.ScaleTo(this.gameObject, 
			               iTween.Hash( "scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f,
			            "looptype", iTween.LoopType.none, 
			            "easetype", iTween.EaseType.easeInExpo,
			            "oncompletetarget", this.gameObject,
			            "oncomplete", "OnOpened"));
		}
	}

	public override void OnOpened()
	{
		base.OnOpened();
	}

	protected override void PlayCloseAnimation(string animationName)
	{
		base.PlayCloseAnimation(animationName);
		
		if (animationName.Equals("Default"))
		{
			iTween.ScaleTo(this.gameObject, 
			               iTween.Hash( "scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.3f,
			            "looptype", iTween.LoopType.none, 
			            "easetype", iTween.EaseType.easeOutExpo,
			            "oncompletetarget", this.gameObject,
			            "oncomplete", "OnClosed"));
		}
	}

	public override void OnClosed()
	{
		// The rows are destroyed before the base close runs, and unused assets are unloaded after
		// it.
		clearShopItems();
		
		base.OnClosed();

		Resources.UnloadUnusedAssets();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// Back reopens Menu_Shop with no animation, then closes this menu.
		if(iButton.name == "BackButton"){
			GUIManager.Open("Menu_Shop", "None");
			this.Close("Default");
			return;
		}
		string[] btnNameArray = iButton.name.Split('_');

		Popup_Common commonPopup = GUIManager.GetPopup("Popup_Common").GetComponent<Popup_Common>();

		// Affordability is checked against the upgrade price for any button other than Back. The
		// pressed row is stored only in the affordable case.
		if(canBuyOrUpgradeWeapon(katanaType, BUTTONTYPE_UPGRADE)){

			pressedShopItem = iButton.gameObject.GetComponent<ItemShopItem>();
			commonPopup.menuType = Popup_Common.CommonMenuType.SHOP;
			commonPopup.shop_buyOrUpgrade = BUTTONTYPE_UPGRADE;
			commonPopup.shop_katanaType = katanaType;
			commonPopup.Open("Default");

		}else{
			commonPopup.menuType = Popup_Common.CommonMenuType.NOMONEY;
			commonPopup.Open("Default");
		}
	}

	/// <summary>
	/// The price asked is for the current level plus one. At 500 money with a price of 500, 500 -
	/// 500 = 0, so the purchase is allowed.
	/// </summary>
	private bool canBuyOrUpgradeWeapon(int katanaType, int buyOrUpgrade){
		
		WeaponData currentWpn = WeaponDataController.GetInstance().getCurrentWeaponData(katanaType);
		int cost = WeaponDataController.GetInstance().getWeaponPrice(katanaType ,buyOrUpgrade, currentWpn.level + 1);
		int money = GameData.GetInstance().getMoney();

        Debug.Log("cost: " + cost + ", money: " + money);

		if(money - cost >= 0){
			return true;
		}
        return false;
	}

	/// <summary>
	/// The order matters: the level is saved first, and setNextLevelInfo then reads the new level
	/// back.
	/// </summary>
	public void buyOrUpgrade(int katanaType, int buyOrUpgrade){
		upgradeButtonAction(katanaType);
		setNextLevelInfo(katanaType);
		this.currentMoneyText.text = string.Empty + GameData.GetInstance().getMoney();
	}
	
	public void upgradeButtonAction(int buttonWeaponType){
		int currentWeaponLevel = WeaponDataController.GetInstance().getCurrentWeaponLevel(buttonWeaponType);
		// Keeps the level between 1 and WEAPONMAX_LEVEL. At the top level, 20 + 1 clamps to 20 and
		// 20 is saved again.
		int nextWeaponLevel = Mathf.Clamp(currentWeaponLevel + 1, 1, WEAPONMAX_LEVEL);

		switch(buttonWeaponType){
            // Each katana type writes its own PlayerPrefs key. An unknown type writes nothing, but
            // Save still runs.
            case WeaponCollisionController.KATANATYPE_FIRE: PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_FIRE, nextWeaponLevel); break;
			case WeaponCollisionController.KATANATYPE_WATER: PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_WATER, nextWeaponLevel); break;
			case WeaponCollisionController.KATANATYPE_LIGHTENING: PlayerPrefs.SetInt(WeaponDataController.WEAPONLEVEL_LIGHTENING, nextWeaponLevel); break;
		}

		PlayerPrefs.Save();


	}
	
	public void setNextLevelInfo(int katanaType){

		int currentWeaponLevel = WeaponDataController.GetInstance().getCurrentWeaponLevel(katanaType);

        // The row for the newly saved level loses its buy button and shows its picture, and the
        // row after it gains the button. For example, at level 5 row 5 hides its button and row 6
        // shows one. The top level has no following row.
        if (currentWeaponLevel <= WEAPONMAX_LEVEL)
        {

		weaponListItemList[currentWeaponLevel].buyButton.gameObject.SetActive(false);
        weaponListItemList[currentWeaponLevel].gameObject.SetActive(true);

		weaponListItemList[currentWeaponLevel].enableWeaponImg();
        weaponListItemList[currentWeaponLevel].setWeaponImgByLevel(katanaType, currentWeaponLevel);

		if(currentWeaponLevel < WEAPONMAX_LEVEL){
			weaponListItemList[currentWeaponLevel + 1].buyButton.gameObject.SetActive(true);
		}
        }
	}

	private void initShopItem(){

        // The skill lookup index is rebuilt before the rows are filled.
        GameData.GetInstance().skillDataList.initIdArrayPosHash();

        GameObject weaponListItemTemplate = Resources.Load("Prefabs/ShopItems/WeaponShopItem", typeof(GameObject)) as GameObject;

        int currentWeaponLevel = WeaponDataController.GetInstance().getCurrentWeaponLevel(katanaType);

        for (int i = 0; i < Menu_Shop.WEAPONMAX_LEVEL; i++)
		{
			GameObject item = Instantiate(weaponListItemTemplate) as GameObject;

            // Position is zero-based and level is one-based. i = 0 is level 1 at y 0, and i = 2 is
            // level 3 at y -320.
            int currentWeaponLevelCorrect = i + 1;

            ItemShopItem shopItem = item.GetComponent<ItemShopItem>();

            shopItem.setTextsByKatanaType(katanaType, currentWeaponLevelCorrect);
            // Only the row one above the current level is buyable. Rows up to the current level
            // show their picture, and the rest show the placeholder.
            if (currentWeaponLevelCorrect == currentWeaponLevel + 1)
            {
                shopItem.buyButton.gameObject.SetActive(true);
            }
            else
            {
                shopItem.buyButton.gameObject.SetActive(false);
            }

            if (currentWeaponLevelCorrect <= currentWeaponLevel)
            {
                shopItem.enableWeaponImg();
                shopItem.setWeaponImgByLevel(katanaType, currentWeaponLevelCorrect);
            }
            else {
                shopItem.disableWeaponImg();
            }



            // The row's buy button gets this menu's GameObject as its callback target.
            shopItem.buyButton.CallBackClass = this.gameObject;

			item.transform.parent = weaponListContainer.transform; 
            item.transform.localPosition = new Vector3(0.0f, -WEAPONLISTITEM_HEIGHT * i, 0.0f);
            item.transform.localScale = Vector3.one;

            weaponListItemList[currentWeaponLevelCorrect] = shopItem;
		}
	}
	
	private void clearShopItems(){
		// GetComponentsInChildren also returns the container itself, so the ShopItemScroller check
		// keeps the container alive while every row and its children are destroyed.
		// weaponListItemList is not cleared here; the next build overwrites its entries by level.
		Transform[] transformList = weaponListContainer.GetComponentsInChildren<Transform>();

		foreach(Transform t in transformList){
			ShopItemScroller so= t.GetComponent<ShopItemScroller>();
			if(so != null)	continue;
			
			Destroy(t.gameObject);
		}
	}

}
//end of class
