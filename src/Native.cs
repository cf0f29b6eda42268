/*
 * Bridges Unity code to Android-side Java helper classes through AndroidJavaClass, naming each
 * class by Property.BundleIdentifier plus a suffix (InAppBillingHelper, AnalyticsHelper or
 * AppHelper) and calling its static methods. Most methods first check Property.release and, when
 * it is false, return early or hand back a fixed default, so non-release builds make no Java
 * calls. The level, dance and prize trackers all funnel into TrackPageView, which also needs
 * Property.analytics. GetApplicationBootTime records in a static flag whether its last call
 * produced a parsed time, and IsNativeTimeReceived reads that flag back. tweet and OpenURL skip
 * the release check.
 */
using UnityEngine;
using System;

/// <summary>
/// Native.
/// </summary>
public static class Native
{
    /// <summary>
    /// Written only by GetApplicationBootTime. It is true after a successful parse and in
    /// non-release builds, and false after a release call that got a null, empty or unparsable
    /// string.
    /// </summary>
    static bool isNativeTimeReceived = false;

    /// <summary>
    /// Shows the indicator.
    /// </summary>
    public static void ShowIndicator() {
        if (!Property.release) {
            return;
        }
    }

    /// <summary>
    /// Hides the indicator.
    /// </summary>
    public static void HideIndicator() {
        if (!Property.release) {
            return;
        }
    }

    /// <summary>
    /// Calls the item list.
    /// </summary>
    public static void CallItemList() {
        if (!Property.release) {
            return;
        }
        // The class name follows whatever identifier Property.init picked from extendIdentifiers,
        // so changing BundleIndex changes which Java package is called.
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".InAppBillingHelper");
        jo.CallStatic("showItemList");
    }

    /// <summary>
    /// Requests the purchase.
    /// </summary>
    /// <param name="index">Index.</param>
    public static void RequestPurchase(int index) {
        if (!Property.release) {
            return;
        }
        Debug.Log("RequestPurchase: " + Property.BundleIdentifier + ".InAppBillingHelper");
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".InAppBillingHelper");
        // index is passed unchanged to requestMarket, with no range check on the C# side.
        jo.CallStatic("requestMarket", index);
    }
    
    /// <summary>
    /// Tracks the page view.
    /// </summary>
    /// <param name="page">Page.</param>
    public static void TrackPageView(string page) {
        if (!Property.release) {
            return;
        }
        // This is a second gate after release; Property.init sets analytics to true in release
        // builds.
        if (!Property.analytics) {
            return;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AnalyticsHelper");
        jo.CallStatic("trackPageView", page);
    }

    /// <summary>
    /// Tracks the level count.
    /// </summary>
    /// <param name="level">Level.</param>
    public static void TrackLevelCount(int level) {
        // For example, level 3 is reported as the page path "/L/3". The dance and prize trackers
        // build "/D/" and "/P/" paths the same way.
        TrackPageView("/L/"+level);
    }
    
    /// <summary>
    /// Tracks the dance count.
    /// </summary>
    /// <param name="dance">dance.</param>
    public static void TrackDanceCount(int dance) {
        TrackPageView("/D/"+dance);
    }

    /// <summary>
    /// Tracks the prize count.
    /// </summary>
    /// <param name="prize">Prize.</param>
    public static void TrackPrizeCount(int prize) {
        TrackPageView("/P/"+prize);
    }

    /// <summary>
    /// goReview.
    /// </summary>
    public static void goReview() {
        if (!Property.release) {
            return;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (jo != null) {
            jo.CallStatic("goReview");
        }
    }

    /// <summary>
    /// goRoundTripSite.
    /// </summary>
    public static void goDeveloperSite() {
        if (!Property.release) {
            return;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (jo != null) {
            // The Java method called is goRoundTripSite, not a name matching this C# method.
            jo.CallStatic("goRoundTripSite");
        }
    }

    public static bool getScreenLockMode() {
        if (!Property.release) {
            // Non-release builds always report the lock mode as on.
            return true;
        }
        bool ret = true;
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (jo != null) {
            string result = jo.CallStatic<string> ("getScreenLockMode");
            // Only the exact lowercase string "true" maps to true, so answers such as "True" or
            // "1" read as false.
            ret = result.Equals("true");
        }
        return ret;
    }

    public static void setScreenLockMode(bool flag) {
        if (!Property.release) {
            return;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (jo != null) {
            // The flag crosses as the string "true" or "false", the same form getScreenLockMode
            // compares against.
            jo.CallStatic("setScreenLockMode", flag ? "true":"false");
        }
    }

    public static int getSoundResume() {
        if (!Property.release) {
            return 0;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (jo != null) {
            int result = jo.CallStatic<int> ("getSoundResume");
            // The Java value is returned as is. Non-release builds get 0.
            return result;
        }
        return 0;
    }

    /// <summary>
    /// IsAdsRemoved.
    /// </summary>
    public static bool IsAdsRemoved() {
        if (!Property.release) {
            // Non-release builds treat ads as removed.
            return true;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        if (jo != null) {
            int result = jo.CallStatic<int> ("isAdsRemoved");
            // Only a Java answer of 1 counts as removed; any other int counts as not removed.
            return result == 1;
        }
        return false;
    }

    /// <summary>
    /// SetShopMode.
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    public static void SetShopMenuButton(bool flag) {
        if (!Property.release) {
            return;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        // The flag is wrapped in an object array, which serves as the argument list for the Java
        // method setShopMode.
        jo.CallStatic("setShopMode", new object[] {flag});
    }

    public static bool IsNativeTimeReceived() {
        // This returns false until GetApplicationBootTime has run at least once.
        return isNativeTimeReceived;
    }

    /// <summary>
    /// GetApplicationBootTime.
    /// </summary>
	public static DateTime GetApplicationBootTime() {
		if (!Property.release) {
            // In non-release builds the flag is set to true even though the value returned is
            // DateTime.MinValue.
            isNativeTimeReceived = true;
			return DateTime.MinValue;
		}
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        string ret = jo.CallStatic<string> ("getApplicationBootTime");
        // The flag is cleared before parsing, so an empty answer or a failed parse leaves it
        // false, and the method then returns DateTime.MinValue.
        isNativeTimeReceived = false;
        if (ret != null && !ret.Equals(string.Empty)) {
            try {
                // DateTime.Parse reads the string with the current culture's formats. Text it
                // cannot read throws a FormatException, which is caught below.
                DateTime result = DateTime.Parse(ret);
                isNativeTimeReceived = true;
                return result;
            }
            catch (Exception e) {
                if (!Property.release) {
                    Debug.Log (e.Message);
                }
                return DateTime.MinValue;
            }
        }
        return DateTime.MinValue;
	}

    /// <summary>
    /// isIphone4s.
    /// </summary>
	public static bool isIphone4s() {
		if (!Property.release) {
			return false;
		}
		return false;
	}

    public static void applicationQuit() {
        if (!Property.release) {
            return;
        }
        // Quit and agecheck run only for the bundle at index 2, and only in release builds; any
        // other bundle returns without a Java call.
        if (Property.BundleIndex != 2) {
            return;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        jo.CallStatic("quit");
    }

    public static void agecheck() {
        if (!Property.release) {
            return;
        }
        if (Property.BundleIndex != 2) {
            return;
        }
        AndroidJavaClass jo = new AndroidJavaClass(Property.BundleIdentifier + ".AppHelper");
        jo.CallStatic("agecheck");
    }

    public static void tweet(int score, int combo) {
        // Score and combo are built into the message. For example, score 1200 with combo 35 gives
        // "Finished at Score:1200, Combo:35", followed by a hashtag line and a store link.
        string text = "The Dark Fantasy of Cinderella.\nFinished at Score:" + score + ", Combo:" + combo + "\n#SinderellaActionGame\n" + "https://play.google.com/store/apps/details?id=jp.arrow.jalrino.sinderella";
        OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
    }

    public static void OpenURL(string url) {
        // Unlike most methods here, this runs in every build and hands the URL straight to Unity's
        // Application.OpenURL.
        Application.OpenURL(url);
    }
}
