/*
 * Holds global build settings as static fields that other classes read directly; Native, for
 * example, checks release and analytics and builds Java class names from BundleIdentifier. The
 * static constructor runs init on first access. In release builds, init overwrites the save
 * version, analytics, logging and BundleIdentifier; otherwise it only copies timeScale into
 * Unity's Time.timeScale.
 */
using UnityEngine;

/// <summary>
/// Property.
/// </summary>
public static class Property
{
    /// <summary>
    /// This equals the four entries of extendIdentifiers. BundleIndex must stay below it, or init
    /// throws an IndexOutOfRangeException.
    /// </summary>
    public const int MAX_BUNDLES = 4;

    public static bool release = true;
    public static int BundleIndex = 0;
    public static int LanguageIndex = 0;
    public static string SAVE_VERSION = "0";
    public static float timeScale = 1.0f;
    public static bool analytics = false;

    public static bool logging = false;
    public static string logfile = "sinderella.log";

    public static string BundleIdentifier = "jp.arrow.jalrino.sinderella";

    public static SystemLanguage[] supportLanguages = new SystemLanguage[] {
        SystemLanguage.Japanese, SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Chinese
    };
    
    public static string[] extendIdentifiers = new string[] {
        "jp.arrow.jalrino.sinderella",
        "jp.arrow.jalrino.sinderella",
        "jp.arrow.jalrino.sinderella",
        "jp.arrow.jalrino.sinderella",
    };

    static Property() {
        init();
    }
    
    /// <summary>
    /// init.
    /// </summary>
    public static void init() {
        if (Property.release) {
            SAVE_VERSION = "9999";
            analytics = true;
            logging = false;
            // BundleIdentifier is set from BundleIndex only when init runs, so a later change to
            // BundleIndex has no effect until init is called again.
            BundleIdentifier = extendIdentifiers[BundleIndex];
            setLanguage();
        } else {
            Time.timeScale = timeScale;
        }
    }

    /// <summary>
    /// setLanguage.
    /// </summary>
    static void setLanguage() {
        // LanguageIndex is always reset to 0, which is the first entry of supportLanguages.
        LanguageIndex = 0;
    }
}
