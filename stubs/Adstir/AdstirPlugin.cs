/*
 * Stand-in for the ad SDK's plug-in: it shows no ad and prints what it would show or hide.
 */
using System;
using UnityEngine;

public class AdstirPlugin : MonoBehaviour
{
    public void HideAd() => Console.WriteLine("Ad: banner hidden");

    public void AdstirInterstitialView(string mediaId, int spot) => Console.WriteLine($"Ad: interstitial {mediaId} spot {spot}");

    public void OnEnable() => Console.WriteLine("Ad: banner shown");
}
