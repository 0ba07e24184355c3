/*
 * Stand-in for the Facebook SDK: Init calls back at once, Login logs in, and Feed prints the post it
 * would make and answers with the post's id. With FACEBOOK_CANCEL=1 the user cancels: Login fails
 * and Feed answers {"cancelled":true}. With PHONE_NETWORK=off, Feed fails with an error and no text.
 * MiniJSON's Deserialize hands the parsing on to System.Text.Json; empty text gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class FBResult
{
    public string Text { get; }
    public string Error { get; }

    public FBResult(string text, string error = null) { Text = text; Error = error; }
}

public static class FB
{
    static int posts;

    static bool Cancelled => Environment.GetEnvironmentVariable("FACEBOOK_CANCEL") == "1";

    public static bool IsLoggedIn { get; internal set; }

    public static void Init(Action onInitComplete, Action<bool> onHideUnity) => onInitComplete();

    public static void Login(string scope, Action<FBResult> callback)
    {
        IsLoggedIn = !Cancelled;
        callback(Cancelled ? new FBResult("{\"cancelled\":true}", "cancelled") : new FBResult("{\"is_logged_in\":true}"));
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
        string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
        Dictionary<string, string[]> properties = null, Action<FBResult> callback = null)
    {
        if (Cancelled)
        {
            callback(new FBResult("{\"cancelled\":true}"));
            return;
        }
        if (!UnityEngine.Phone.Connected)
        {
            callback(new FBResult("", "network unreachable"));
            return;
        }
        Console.WriteLine($"FB.Feed link={link} name={linkName} caption={linkCaption} description={linkDescription} picture={picture}");
        callback(new FBResult("{\"id\":\"post_" + ++posts + "\"}"));
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
        public static object Deserialize(string json) => string.IsNullOrEmpty(json) ? null : Convert(JsonDocument.Parse(json).RootElement);

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
