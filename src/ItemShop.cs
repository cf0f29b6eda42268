/*
 * Maps short product IDs to in-app purchases and grants their rewards. In release builds
 * requestPurchase passes the matching index to Native.RequestPurchase; otherwise it grants the
 * item at once through addItem. buyItem strips the bundle-identifier prefix from a store product
 * ID and also ends in addItem, which adds gold to GameData and refreshes the shop's money label.
 */
using UnityEngine;

public class ItemShop : MonoBehaviour
{
    public const string ITEM_ID_ADSREMOVER	= "adsremover";
    public const string ITEM_ID_GOLD1		= "gold1000";
    public const string ITEM_ID_GOLD2		= "gold2000";
    public const string ITEM_ID_GOLD3		= "gold5000";
    public const string ITEM_ID_GOLD4		= "gold10000";
	
    /// <summary>
    /// These indices are passed to Native.RequestPurchase and pair by name with the ID constants
    /// above.
    /// </summary>
    public const int ITEM_INDEX_ADSREMOVER  = 0;
    public const int ITEM_INDEX_GOLD1		= 1;
    public const int ITEM_INDEX_GOLD2		= 2;
    public const int ITEM_INDEX_GOLD3		= 3;
    public const int ITEM_INDEX_GOLD4		= 4;
	
	
	public static void requestPurchase (string shortId)
	{
		// Unknown IDs match no case, so nothing is requested or granted.
		switch (shortId) {
		case ITEM_ID_ADSREMOVER:
			if (Property.release) {
				Native.RequestPurchase (ITEM_INDEX_ADSREMOVER);
			} else {
				addItem(ITEM_ID_ADSREMOVER);
			}
		break;
		case ITEM_ID_GOLD1:
			if (Property.release) {
				Native.RequestPurchase (ITEM_INDEX_GOLD1);
			} else {
				addItem(ITEM_ID_GOLD1);
			}
		break;
		case ITEM_ID_GOLD2:
			if (Property.release) {
				Native.RequestPurchase (ITEM_INDEX_GOLD2);
			} else {
				addItem(ITEM_ID_GOLD2);
			}
		break;
		case ITEM_ID_GOLD3:
			if (Property.release) {
				Native.RequestPurchase (ITEM_INDEX_GOLD3);
			} else {
				addItem(ITEM_ID_GOLD3);
			}
		break;
		case ITEM_ID_GOLD4:
			if (Property.release) {
				Native.RequestPurchase (ITEM_INDEX_GOLD4);
			} else {
				addItem(ITEM_ID_GOLD4);
			}
		break;
		}
	}
	
	public void buyItem (string productId)
	{
		// For example, the bundle identifier followed by ".gold2000" becomes "gold2000", which
		// adds 2000 gold.
		string shortId = productId.Replace(Property.BundleIdentifier + ".", string.Empty);
		addItem (shortId);
	}
    
	private static void addItem (string shortId)
    {
        // An unknown ID grants nothing, but the money label below is still refreshed.
        switch (shortId) {
        case ITEM_ID_ADSREMOVER:
            Debug.Log("ads remover purchased");
            break;
        case ITEM_ID_GOLD1:
            Debug.Log("ITEM_ID_GOLD1");
            GameData.GetInstance().addMoney(1000);
            break;
        case ITEM_ID_GOLD2:
            Debug.Log("ITEM_ID_GOLD2");
            GameData.GetInstance().addMoney(2000);
            break;
        case ITEM_ID_GOLD3:
            Debug.Log("ITEM_ID_GOLD3");
            GameData.GetInstance().addMoney(5000);
            break;
        case ITEM_ID_GOLD4:
            Debug.Log("ITEM_ID_GOLD4");
            GameData.GetInstance().addMoney(10000);
            break;
        }
        // The label shows the total after any reward, read back from GameData.
        GUIManager.GetMenu("Menu_Shop").GetComponent<Menu_Shop>().currentMoneyText.text = string.Empty + GameData.GetInstance().getMoney();
    }
}
