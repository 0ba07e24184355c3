/*
 * Static helpers that share a message plus the store link through LINE, Twitter or Facebook. LINE
 * uses its app URL scheme when the app is installed and the web share link otherwise. Twitter uses
 * either an Android view intent or a browser intent URL. Facebook goes through FacebookManager and
 * logs in first if needed, keeping the message in fbMessage until SendFbManager posts it. Some
 * paths set GameManager.secretOpen to 1 when sharing is attempted.
 */
using UnityEngine;

public static class SNSManager {
	public static string storeLink = "http://www.store.example/hamuketsu/";
	static FacebookManager fbManager;

	public static void AndroidSendingLINE(string message){
		bool background = IsInstallAppAndroid ("jp.naver.line.android");
		SendingLINE (message, background);
	}

	public static void SendingLINE(string message, bool isLINEInstall){
		// EscapeUriString percent-encodes spaces and non-ASCII text but keeps URI delimiters, so
		// the store link stays readable.
		string url = System.Uri.EscapeUriString(message + storeLink);

		string lineLink, link;

		// With LINE installed, sharing while any network is reachable sets secretOpen to 1. The
		// web fallback never sets it.
		if (isLINEInstall) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				if(SingleTon<GameManager>.Instance.secretOpen == 0){
					SingleTon<GameManager>.Instance.secretOpen = 1;
				}
			}

			lineLink = "line://msg/text/";
			link = string.Format (lineLink + url, WWW.EscapeURL (string.Empty));
		} else {
			lineLink = "http://line.me/R/msg/text/?";
			link = string.Format (lineLink + url, WWW.EscapeURL (""));
		}

		Application.OpenURL (link);
	}

	public static void SendingTweet(string message){
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if(SingleTon<GameManager>.Instance.secretOpen == 0){
				SingleTon<GameManager>.Instance.secretOpen = 1;
			}
		}

		// Japanese (0) and the two Chinese variants (2, 3) get their own hashtag, and every other
		// language uses the English one.
		string hashTag = SingleTon<GameManager>.Instance.language == 0 ? "ハムケツ" : "Hamsters'Butts";
		
		if (SingleTon<GameManager>.Instance.language == 2) {
			hashTag = "仓屁";
		} else if(SingleTon<GameManager>.Instance.language == 3){
			hashTag = "倉屁";
		}

		message = message + storeLink;

		AndroidJavaObject currentActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
		string link = "https://twitter.com/share?text=" + message;
		if (hashTag != string.Empty) {
			link += "&hashtags=" + hashTag;
		}

		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", link);
		// The intent uses the Android VIEW action, so the system picks which app opens the share
		// URL.
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent", "android.intent.action.VIEW", uriObject);
		
		currentActivity.Call("startActivity", intentObject);
		intentObject.Dispose ();
	}

	public static void BrowseTweet(string message){
		string baseLink =  "https://twitter.com/intent/tweet?&text=";

		string hashTag = SingleTon<GameManager>.Instance.language == 0 ? "ハムケツ" : "Hamsters'Butts";
		if (SingleTon<GameManager>.Instance.language == 2) {
			hashTag = "仓屁";
		} else if(SingleTon<GameManager>.Instance.language == 3){
			hashTag = "倉屁";
		}
		// The hashtags parameter is joined before escaping. EscapeUriString leaves '&' and '='
		// alone, so it stays a separate query parameter while the text and hashtag are UTF-8
		// percent-encoded.
		message += "&hashtags=" + hashTag;
		message = System.Uri.EscapeUriString(message);

		string link = string.Format(baseLink + message, UnityEngine.WWW.EscapeURL(string.Empty));
		
		Application.OpenURL(link);
	}
	
	//----------------------------------------------------------------------

	public static void OnInitComplete(){
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
	}
	
	public static void OnHideUnity(bool isGameShown){
		Debug.Log("Is game showing? " + isGameShown);
	}

	public static void SendingFacebook(string message){
		if (fbManager == null) {
			GameObject fbObj = GameObject.Find ("FacebookManager");
			fbManager = fbObj.SafeGetComponent<FacebookManager>();
		}

		// When logged out, a "logging in" dialog with the waiting animation is shown and the
		// message is kept in fbMessage. FB.Login then requests email and publish permission and
		// reports to AuthCallback.
		if (!FB.IsLoggedIn) {
			string str = "Logged in";
			SingleTon<GameManager>.Instance.isDialogShow = true;

			if(SingleTon<GameManager>.Instance.language == 0){
				str = "ログインしています";
			}

			fbManager.ShowDialog(str, true, false, false);
			fbMessage = message;

			FB.Login( "email,publish_actions", AuthCallback );
		} else {
			fbManager.SendingScreenShot (message);
		}
	}

	static string fbMessage = string.Empty;

	public static void AuthCallback(FBResult result){
		if (FB.IsLoggedIn) {
			if (fbManager == null) {
				GameObject fbObj = new GameObject ("FacebookManager");
				fbManager = fbObj.SafeGetComponent<FacebookManager>();
			}

			string str = "succeeded in\nlogin in Facebook.";

			if(SingleTon<GameManager>.Instance.language == 0){
				str = "Facebookへの\nログインに\n成功しました。";
			}

			// On success, the dialog shows a close button named FBCloseSending rather than posting
			// at once.
			fbManager.ShowDialog(str, false, true, true);
		} else {
			// The item is hidden, then ShowDialog below turns it back on with the failure text.
			fbManager.facebookSending.SetActive(false);
			string message = "Login Failed";
			
			if (SingleTon<GameManager>.Instance.language == 2) {
				message = "发送失败";
			} else if (SingleTon<GameManager>.Instance.language == 3) {
				message = "發送失敗";
			} else if (SingleTon<GameManager>.Instance.language == 0) {
				message = "ログインに失敗しました";
			}
			
			fbManager.ShowDialog(message, false, true, false);
		}
	}

	/// <summary>
	/// Posts the message kept at login. fbManager must already be set by SendingFacebook or
	/// AuthCallback.
	/// </summary>
	public static void SendFbManager(){
		SingleTon<GameManager>.Instance.message = fbMessage;
		fbManager.SendingScreenShot (fbMessage);
	}

	private static void LogCallback(FBResult response) {
		Debug.Log(response.Text);
	}

	private static bool IsInstallAppAndroid(string app)
	{
		bool isInstall = false;

		AndroidJavaObject context = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject packageManager = context.Call<AndroidJavaObject> ("getPackageManager");
		AndroidJavaObject appList = packageManager.Call<AndroidJavaObject> ("getInstalledApplications", 0);
	
		string installedAppName = "";
		// Each pass of the loop creates JNI local references. The local frame bounds them and is
		// popped in finally even on error, and any exception counts as not installed.
		AndroidJNI.AttachCurrentThread ();
		AndroidJNI.PushLocalFrame(0);
		try
		{
			for (int i = 0; i < appList.Call<int> ("size"); ++i) {
				AndroidJavaObject item = appList.Call<AndroidJavaObject> ("get", i);
				installedAppName = item.Get<string> ("packageName");
				if (app == installedAppName) {
					isInstall = true;
					break;
				}	
			}
		}
		catch(System.Exception)
		{
			isInstall = false;
		}
		finally
		{
			AndroidJNI.PopLocalFrame(System.IntPtr.Zero);
		}

		return isInstall;
	}
}
