/*
 * Asks Android's ConnectivityManager, reached through the current Unity activity's application
 * context, for the active network; it returns true only when one exists and reports isConnected.
 */
using UnityEngine;

public static class NetworkInfo
{
    public static bool CheckNetworkConnect()
    {
        AndroidJavaClass actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject actObj = actClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = actObj.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject connectivity = context.Call<AndroidJavaObject>("getSystemService", "connectivity");
        AndroidJavaObject activeNetwork = connectivity.Call<AndroidJavaObject>("getActiveNetworkInfo");
        return activeNetwork != null && activeNetwork.Call<bool>("isConnected");
    }
}
