using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a series of GUIControllers. The various menues and GUIControllers must be added through the inspector.
/// VERY IMPORTANT: All menus must have a Gameobject name that corresponds to the menu name specified in the input field.
/// </summary>
public class GUIManager : EL_Singleton<GUIManager>
{
    /// <summary>
    /// Reference resolution for the UI layout; not read anywhere in this class.
    /// </summary>
    public Vector2 BasedResolution;

    public GameObject[] MenuList;	// Menues controled by exGUIManager
    public GameObject[] PopupList;	// Menues controled by exGUIManager
    public GameObject GameMain;
    public GameObject TitleMenu;
    public GameObject Debugger;
 
    /// <summary>
    /// Keyed by GameObject name, so two menus with the same name make Initialize throw on
    /// Dictionary.Add.
    /// </summary>
    private Dictionary<string, EX2D_GUIController> mMenuDict = null;
    private Dictionary<string, EX2D_GUIController> mPopupDict = null;
	private GameMainUiController mGameMainController = null;

	/// <summary>
	/// Static, so the selection survives independently of the singleton instance.
	/// </summary>
	private static int selectedWorldID;

    public static bool isPause = false;

	/**
	 * Register initial menues in the inspector. Loot through these menues and store their controllers in the Dictionary
	 * i.e. mMenuDict and mPopupDict or whatever names you choose.
	 * 
	 * You need not to use Dictionary as the sole storag of menu references. You may also store a reference directly
	 * in a variable if that particular menu is going to be accessed often.
	 * 
	 */
	protected override void Initialize()
	{
		mMenuDict = new Dictionary<string, EX2D_GUIController>();
		for (int i = 0; i < MenuList.Length; i++)
		{
			// Empty inspector slots are skipped rather than treated as errors.
			if (MenuList[i] == null)
			{
				continue;
			}

			string name = MenuList[i].name;

			EX2D_GUIController controller = MenuList[i].GetComponent<EX2D_GUIController>();

			// Objects without an EX2D_GUIController are silently ignored, and Open/Close with
			// their name does nothing.
			if (name != string.Empty && controller != null)
			{
				mMenuDict.Add(name, controller);
				// Controllers start with input disabled; each menu re-enables itself once opened.
				controller.ControllerEnabled = false;
			}
		}


		mPopupDict = new Dictionary<string, EX2D_GUIController>();
		for (int i = 0; i < PopupList.Length; i++)
		{
			if (PopupList[i] == null)
			{
				continue;
			}

			string name = PopupList[i].name;

			EX2D_GUIController controller = PopupList[i].GetComponent<EX2D_GUIController>();

			if (name != string.Empty && controller != null)
			{
				mPopupDict.Add(name, controller);
				controller.ControllerEnabled = false;
			}
		}

		// GameMain must carry a GameMainUiController, otherwise every game UI call fails later on
		// a null controller.
		mGameMainController = GameMain.GetComponent<GameMainUiController>();

        // In release builds the debugger object is destroyed and the field cleared so later null
        // checks skip it.
        if (Property.release)
        {
            if (Debugger != null) { Destroy(Debugger); }
            Debugger = null;
        }

        // All registered menus and popups start hidden; they become visible only through Open.
        foreach (var menu in mMenuDict.Values)
        {
            menu.gameObject.SetActiveRecursively(false);
        }
        foreach (var menu in mPopupDict.Values)
        {
            menu.gameObject.SetActiveRecursively(false);
        }
    }

	private void Start()
	{
	}

	//--------------------------------------------------------------------//
    // Menu control / handling
    //--------------------------------------------------------------------//

    /**
     * Use this to open menu. The menu name should correspond to its Game Object Name.
     * @param name Name of Menu being opened
     * @param animationName Pass any string which corresponds to a string in a switch statement
     * in the class which is subclassed of exGUIController. Remember that the reserved String
     * "Default" always has to be in the List.
     */

    public static void Open(string name, string animationName)
    {
		GUIManager manager = GUIManager.GetInstance();

        // Unknown names are ignored, so a typo in a menu name fails silently instead of throwing.
        if (!manager.mMenuDict.ContainsKey(name))
        {
            // Nothing much to do here really...except for calling exGUIController.Open
            return;
        }

        // Close all menus
        foreach (KeyValuePair<string, EX2D_GUIController> entry in manager.mMenuDict)
        {
            if (entry.Key == name)
            {
                // Don't close the one you want to open
                continue;
            }
			
            // Only open menus are closed: menus that are mid-animation are left alone so their
            // transition is not interrupted, and a closed menu would only get a close tween that
            // runs, and closes it, the next time it opens.
            if ( entry.Value.GetState() == EX2D_GUIController.State.Opened)
            {
                entry.Value.Close("Default");
            }
        }
		
        // Open a menu
        manager.mMenuDict[name].Open(animationName);
    }

    public static void Close(string name, string animationName)
    {
		GUIManager manager = GUIManager.GetInstance();

        if (!manager.mMenuDict.ContainsKey(name))
        {
            // Nothing much to do here really...except for calling exGUIController.Open
            return;
        }

        // Close a menu
        manager.mMenuDict[name].Close(animationName);
    }

	//game main-------------------------------------------

    public static void OpenGameUI()
    {
        // The "None" animation name matches no animation branch in GameMainUiController, so the
        // overlay opens without a tween.
        GUIManager.GetInstance().mGameMainController.Open("None");
    }

    public static void CloseGameUI()
    {
        GUIManager.GetInstance().mGameMainController.Close("None");
    }

	public static GameMainUiController GetGameUI(){
		return GUIManager.GetInstance().mGameMainController;
	}


	//popup-------------------------------------------

	public static void OpenPopup(string popupName, string animationName)
	{
		GUIManager manager = GUIManager.GetInstance();
		
		if (!manager.mPopupDict.ContainsKey(popupName))
		{
			// Nothing much to do here really...except for calling exGUIController.Open
			return;
		}
		
		// Open a menu
		manager.mPopupDict[popupName].Open(animationName);
	}

    /// <summary>
    /// Same as the two-argument overload but hands a payload through to the popup's Open.
    /// </summary>
    public static void OpenPopup(string popupName, string animationName, Object payload)
    {
        GUIManager manager = GUIManager.GetInstance();

        if (!manager.mPopupDict.ContainsKey(popupName))
        {
            // Nothing much to do here really...except for calling exGUIController.Open
            return;
        }

        // Open a menu
        manager.mPopupDict[popupName].Open(animationName, payload);
    }

	public static void ClosePopup(string popupName, string animationName)
	{
		GUIManager manager = GUIManager.GetInstance();
		
		if (!manager.mPopupDict.ContainsKey(popupName))
		{
			// Nothing much to do here really...except for calling exGUIController.Open
			return;
		}
		
		// Close a menu
		manager.mPopupDict[popupName].Close(animationName);
	}


	private static void LoadMenuTextures()
	{
	}

	private static void UnloadMenuTextures()
	{
	}

	private static void LoadTitleTextures()
	{
	}

	private static void UnloadTitleTextures()
	{
	}

	public static int GetSelectedWorldID(){
		return selectedWorldID;
	}

	public static void SetSelectedWorldID(int wid){
		selectedWorldID = wid;
	}

	public static EX2D_GUIController GetMenu(string menuName){

		GUIManager manager = GUIManager.GetInstance();
		
		// Returns null for unknown names; callers that chain GetComponent on the result will
		// throw.
		if (!manager.mMenuDict.ContainsKey(menuName)){
			// Nothing much to do here really...except for calling exGUIController.Open
			return null;
		}
		
		return manager.mMenuDict[menuName];
	}

	public static EX2D_GUIController GetPopup(string popupName){

		GUIManager manager = GUIManager.GetInstance();
		
		if (!manager.mPopupDict.ContainsKey(popupName)){
			// Nothing much to do here really...except for calling exGUIController.Open
			return null;
		}
		
		return manager.mPopupDict[popupName];
	}

}
