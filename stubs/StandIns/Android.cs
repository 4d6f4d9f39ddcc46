// Stand-in for the phone: Unity's AndroidJavaClass and AndroidJavaObject, answering from a small
// device state just the Android calls that the scripts make (the activity, PackageManager,
// telephony, Settings.Secure, Uri and Intent).
using System;
using System.Collections.Generic;
using StandIns;

namespace StandIns
{
    public static class Phone
    {
        public const string App = "com.example.app";
        public static string androidId;
        /// <summary>
        /// Every installed package reports versionCode 1 here, so GetVersionCode always gives 1; a
        /// device gives the version the app was built with.
        /// </summary>
        internal static readonly Dictionary<string, int> installed = new Dictionary<string, int>();

        public static void Reset()
        {
            androidId = "5f1e2d3c4b5a6978";
            installed.Clear();
            installed[App] = 1;
            installed["com.farsitel.bazaar"] = 1;
        }

        public static void Install(string package)
        {
            installed[package] = 1;
        }

        public static void Remove(string package)
        {
            installed.Remove(package);
        }

        static Phone()
        {
            Reset();
        }
    }
}

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string cls;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        /// <summary>
        /// Only the class name is recorded and no constructor arguments are taken. Unity's
        /// constructor creates the Java object.
        /// </summary>
        public AndroidJavaObject(string className)
        {
            cls = className;
        }

        public T Get<T>(string fieldName)
        {
            return (T)fields[fieldName];
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Answer(methodName, args);
        }

        object Answer(string method, object[] args)
        {
            switch (cls + "." + method)
            {
                case "android.app.Activity.getPackageName":
                    return Phone.App;
                case "android.app.Activity.getPackageManager":
                    return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.app.Activity.getContentResolver":
                    return new AndroidJavaObject("android.content.ContentResolver");
                case "android.app.Activity.getSystemService":
                    return new AndroidJavaObject((string)args[0] == "phone" ? "android.telephony.TelephonyManager" : "java.lang.Object");
                // Prints the intent instead of starting an activity, even when the target package
                // is not installed; there Android throws ActivityNotFoundException.
                case "android.app.Activity.startActivity":
                    AndroidJavaObject intent = (AndroidJavaObject)args[0];
                    List<string> parts = new List<string>();
                    foreach (KeyValuePair<string, object> kv in intent.fields)
                    {
                        parts.Add(kv.Key + "=" + kv.Value);
                    }
                    Engine.Print("intent " + string.Join(" ", parts));
                    return null;
                case "android.content.pm.PackageManager.getPackageInfo":
                    if (!Phone.installed.TryGetValue((string)args[0], out int version))
                    {
                        throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
                    }
                    AndroidJavaObject info = new AndroidJavaObject("android.content.pm.PackageInfo");
                    info.fields["packageName"] = args[0];
                    info.fields["versionCode"] = version;
                    return info;
                case "android.telephony.TelephonyManager.getDeviceId":
                    throw new AndroidJavaException("java.lang.SecurityException: getDeviceId: The user does not meet the requirements to access device identifiers.");
                case "android.content.Intent.setAction":
                case "android.content.Intent.setType":
                case "android.content.Intent.setPackage":
                    fields[method.Substring(3).ToLowerInvariant()] = args[0];
                    return this;
                case "android.content.Intent.setData":
                    fields["data"] = ((AndroidJavaObject)args[0]).fields["uri"];
                    return this;
                case "android.content.Intent.putExtra":
                    fields[(string)args[0]] = args[1];
                    return this;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + cls + "." + method);
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            switch (cls + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return (T)(object)new AndroidJavaObject("android.app.Activity");
                case "android.content.Context.TELEPHONY_SERVICE":
                    return (T)(object)"phone";
                case "android.provider.Settings$Secure.ANDROID_ID":
                    return (T)(object)"android_id";
                case "android.content.Intent.ACTION_SEND":
                    return (T)(object)"android.intent.action.SEND";
                case "android.content.Intent.ACTION_EDIT":
                    return (T)(object)"android.intent.action.EDIT";
                case "android.content.Intent.EXTRA_TEXT":
                    return (T)(object)"android.intent.extra.TEXT";
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + cls + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            switch (cls + "." + methodName)
            {
                case "android.provider.Settings$Secure.getString":
                    return (T)(object)((string)args[1] == "android_id" ? Phone.androidId : null);
                case "android.net.Uri.parse":
                    AndroidJavaObject uri = new AndroidJavaObject("android.net.Uri");
                    uri.fields["uri"] = args[0];
                    return (T)(object)uri;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + cls + "." + methodName);
        }
    }
}
