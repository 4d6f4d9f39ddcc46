/*
 * Each method reaches Android through the current Unity activity, which getActivity looks up again
 * on each call rather than caching. IsAppInstalled and GetVersionCode ask the PackageManager for a
 * package's info. givestar and shareTxt build an Intent, limit it to one package and start it from
 * that activity.
 */
using UnityEngine;

/// <summary>
/// The game's bridge to the phone: installed apps, this app's version, the browser, the rating
/// page on Cafe Bazaar and sharing text with another app.
/// </summary>
public class NativeShareScript : MonoBehaviour
{
    AndroidJavaObject getActivity()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaObject packageManager = getActivity().Call<AndroidJavaObject>("getPackageManager");
        // getPackageInfo throws NameNotFoundException for a package that is not installed.
        try
        {
            // The 0 asks for no extra flags; only whether the call succeeds matters here.
            packageManager.Call<AndroidJavaObject>("getPackageInfo", bundleID, 0);
            return true;
        }
        catch (AndroidJavaException)
        {
            return false;
        }
    }

    public int GetVersionCode()
    {
        AndroidJavaObject activity = getActivity();
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        // The package name of the running app is used, so this reports its own version.
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", activity.Call<string>("getPackageName"), 0);
        return packageInfo.Get<int>("versionCode");
    }

    public void OpenBrowser(string url)
    {
        Application.OpenURL(url);
    }

    public void givestar()
    {
        AndroidJavaObject activity = getActivity();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        // The EDIT action with the bazaar details URI of this app's package opens its page for
        // rating.
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intent.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + activity.Call<string>("getPackageName")));
        // setPackage sends the intent only to the Bazaar app, not to another app that might handle
        // the URI.
        intent.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        activity.Call("startActivity", intent);
    }

    public void shareTxt(string text, string package)
    {
        AndroidJavaObject activity = getActivity();
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
        // A plain-text SEND intent carries the text in EXTRA_TEXT, and setPackage hands it to the
        // one app named by package.
        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intent.Call<AndroidJavaObject>("setType", "text/plain");
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        intent.Call<AndroidJavaObject>("setPackage", package);
        activity.Call("startActivity", intent);
    }
}
