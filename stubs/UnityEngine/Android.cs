/*
 * Stand-in for the phone behind Unity's Android bridge. It answers just the Java calls the game
 * makes: the locale (from LANG, e.g. ja_JP.UTF-8 or zh_TW; English where unset), the ringer mode
 * (PHONE_RINGER_MODE, 2 = normal by default), the network (PHONE_NETWORK=off for none), the
 * installed packages (PHONE_INSTALLED_APPS, comma separated, none by default), Uri.parse, Intent
 * and startActivity, which prints the intent in place of starting another app.
 */
using System;

namespace UnityEngine
{
    /// <summary>The phone's settings, read from the environment at each call.</summary>
    internal static class Phone
    {
        static string Setting(string name) => Environment.GetEnvironmentVariable(name) ?? "";

        public static bool Connected => Setting("PHONE_NETWORK") != "off";

        public static int RingerMode => int.TryParse(Setting("PHONE_RINGER_MODE"), out int mode) ? mode : 2;

        public static string[] InstalledApps => Setting("PHONE_INSTALLED_APPS").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        /// <summary>Language and country from LANG, e.g. "zh_TW.UTF-8" gives zh and TW.</summary>
        public static string[] Locale
        {
            get
            {
                string[] parts = Setting("LANG").Split('.')[0].Split('_');
                return parts[0] == "" ? new[] { "en", "US" } : new[] { parts[0], parts.Length > 1 ? parts[1] : "" };
            }
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        object value;

        /// <summary>
        /// The constructor only keeps its arguments, which startActivity reads back for an Intent's
        /// action and Uri, while Unity builds a Java object here.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            value = args;
        }

        static AndroidJavaObject Of(string className, object value) => new AndroidJavaObject(className) { value = value };

        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);

        public T GetStatic<T>(string fieldName) => (T)Invoke(fieldName, null);

        public T Get<T>(string fieldName) => (T)Invoke(fieldName, null);

        /// <summary>
        /// Dispose does nothing in this stub, while Unity's AndroidJavaObject releases its Java
        /// reference.
        /// </summary>
        public void Dispose() { }

        object Invoke(string member, object[] args)
        {
            switch (className + "." + member)
            {
                case "java.util.Locale.getDefault": return Of("java.util.Locale", Phone.Locale);
                case "java.util.Locale.getLanguage": return ((string[])value)[0];
                case "java.util.Locale.getCountry": return ((string[])value)[1];
                case "com.unity3d.player.UnityPlayer.currentActivity":
                case "android.app.Activity.getApplicationContext": return Of("android.app.Activity", null);
                case "android.app.Activity.getSystemService": return Of((string)args[0] == "audio" ? "android.media.AudioManager" : "android.net.ConnectivityManager", null);
                case "android.media.AudioManager.getRingerMode": return Phone.RingerMode;
                case "android.net.ConnectivityManager.getActiveNetworkInfo": return Of("android.net.NetworkInfo", null);
                case "android.net.NetworkInfo.isConnected": return Phone.Connected;
                case "android.app.Activity.getPackageManager": return Of("android.content.pm.PackageManager", null);
                case "android.content.pm.PackageManager.getInstalledApplications": return Of("java.util.List", Phone.InstalledApps);
                case "java.util.List.size": return ((string[])value).Length;
                case "java.util.List.get": return Of("android.content.pm.ApplicationInfo", ((string[])value)[(int)args[0]]);
                case "android.content.pm.ApplicationInfo.packageName": return value;
                case "android.net.Uri.parse": return Of("android.net.Uri", args[0]);
                case "android.app.Activity.startActivity":
                    object[] intent = (object[])((AndroidJavaObject)args[0]).value;
                    Console.WriteLine("startActivity " + intent[0] + " " + ((AndroidJavaObject)intent[1]).value);
                    return null;
                // Any member not listed here throws NotSupportedException, while Unity forwards
                // every call to Java through JNI.
                default: throw new NotSupportedException("The phone stand-in does not answer " + className + "." + member);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() => 0;

        public static int PushLocalFrame(int capacity) => 0;

        public static IntPtr PopLocalFrame(IntPtr ptr) => IntPtr.Zero;
    }
}
