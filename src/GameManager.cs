/*
 * Keeps the single persistent game state: level, experience, tap and fall counters, the secretOpen
 * unlock flag, the language, and the per-hamster tables read from CSV. Awake destroys duplicates,
 * keeps one instance across scenes, detects the language, adds a SoundManager child, sets panel
 * visibility, starts Facebook, loads the CSV tables, and then restores saved progress. Save and
 * Load store each hamster as a "y:type:taps" string through SaveLoad. Pause and resume save, hide
 * ads, recheck ringer mode and language, and alternate between showing an interstitial ad and
 * switching music.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : SingleTon<GameManager> {

	public string message{ set; get; }
	/// <summary>
	/// Five localized lines filled by SetHamData from text rows 24, 25, 26, 27 and 32.
	/// </summary>
	public string[] messageTemplate;

	public int level{ set; get; }
	public int exp{ set; get; }
	public int tapNum;
	public int fallHamNum;
	public bool isDialogShow{ set; get; }
	public int secretOpen{ set; get; }

	/// <summary>
	/// GetLanguage sets this to 0 for Japanese, 2 for mainland Chinese, 3 for Taiwan Chinese and 1
	/// for anything else. SetHamData adds 1 to it to pick a text column.
	/// </summary>
	public int language { private set; get; }

	public Setting settings;
	public Collection collection;
	public Infomation info;

	public string[] hamName{ set; get; }
	public string[] hamData{ set; get; }
	public int[] openLevelData{ set; get; }
	public int[] tapNumData{ set; get; }
	public int[] expData{ set; get; }

	public int[] hamType;

	public AdstirPlugin ad { private set; get; }
	private bool isInterstitial;

	// Use this for initialization
	void Awake () {
		isInterstitial = false;

		ad = GameObject.Find ("DialogCamera").GetComponent<AdstirPlugin> ();

		//SingleTon
		if(this != SingleTon<GameManager>.Instance){
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);

		// The language must be known before SetHamData, because the text column depends on it.
		GetLanguage ();

		if (transform.FindChild ("SoundManager") == null) {
			GameObject se = new GameObject ("SoundManager");
			se.AddComponent<SoundControl> ();
			se.transform.parent = transform;
		}

		isDialogShow = false;
		collection.gameObject.SetActive (false);
		settings.gameObject.SetActive (false);
		info.gameObject.SetActive (true);

		FB.Init(SNSManager.OnInitComplete, SNSManager.OnHideUnity);

		SetHamData ();
		Load ();
	}

	void OnApplicationQuit(){
    Save();
  }

	public void Save(){
		SaveLoad.SetInt ("ep", exp);
		SaveLoad.SetInt ("tc", tapNum);
		SaveLoad.SetInt ("lv", level);
		SaveLoad.SetInt ("htn", fallHamNum);

		// Hamster children must be named Hamster0 to Hamster(n-1), because the count comes from
		// the parent and each child is found by name. The y position is truncated to an int, so a
		// hamster at y -810.6 with type 2 and 5 taps is saved as "-810:2:5".
		Transform hams = GameObject.Find ("Hamster").transform;
		int num = hams.childCount;
		SaveLoad.SetInt ("number", num);
		for(int i = 0; i < num; i++){
			Character c = GameObject.Find ("Hamster"+i).GetComponent<Character>();
			int y = (int)c.transform.position.y;
			int t = c.typeNum;
			int taps = c.nowTapCount;
			string n = y + ":" + t + ":" + taps;

			SaveLoad.SetString ("data" + i, n);
		}

			SaveLoad.SetInt ("sh", secretOpen);
	}

	public void Load(){
		// This counts launches. GetInt returns 0 for a missing key or a stored value whose check
		// fails, so the first launch, or a rejected counter, gives start 1 and runs the new-game
		// branch.
		int start = SaveLoad.GetInt("starting") + 1;
		SaveLoad.SetInt( "starting", start );

		//start
		if (start <= 1) {
			GetAndroidRingerMode ();

			level = 0;
			exp = 0;
			tapNum = 0;
			info.OpenInfomation (1, 1, false, true, true, 3, true);
			level = 1;

			SetHamTypeData();

			secretOpen = 0;
			fallHamNum = 0;

			// On a new game, the first three hamsters are placed at y -810 with type 0 and no
			// taps. The return skips the timeScale and dialog resets below.
			float offs = -810;
			for(int i = 0; i < 3; i++){
     		Character c = GameObject.Find ("Hamster" + i).GetComponent<Character>();
				c.transform.SetY( offs);
				c.nowTapCount = 0;
				c.typeNum = 0;
			}

			return;
		}

		exp = SaveLoad.GetInt ("ep");
		tapNum = SaveLoad.GetInt ("tc");
		level = SaveLoad.GetInt ("lv");
		level = level < 1 ? 1 : level;
		fallHamNum = SaveLoad.GetInt ("htn");

		int num = SaveLoad.GetInt ("number");

		for (int i = 0; i < num; i++) {
			string s = SaveLoad.GetString ("data" + i);

			string[] str = s.Split (':');

			Character c = GameObject.Find ("Hamster" + i).SafeGetComponent<Character> ();

			int y = int.Parse (str [0]);
			int t = int.Parse (str [1]);
			int taps = int.Parse (str [2]);

			// The x position is fixed per slot: slot 0 at -228, slot 2 at 221, any other slot at
			// -8. The z value is -1.
			float x = -8;
			if (i == 2)
				x = 221;
			else if (i == 0)
				x = -228;

			c.transform.position = new Vector3 (x, y, -1);
			c.nowTapCount = taps;
			c.typeNum = t;
		}

		secretOpen = SaveLoad.GetInt ("sh");

		isDialogShow = false;
		Time.timeScale = 1;

		GetAndroidRingerMode ();
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			Save ();

			if (ad != null) {
				ad.HideAd();
			}
		} else {
			GetAndroidRingerMode ();

			int beforeLang = language;
			GetLanguage();

			if(beforeLang != language){
				SetHamData ();
			}

			// On resume, when neither the flag nor a dialog is set, the flag is set and an
			// interstitial is shown. On the next resume the flag is cleared, the next BGM track
			// starts and the ad is re-enabled.
			if (!isInterstitial && !isDialogShow) {
				isInterstitial = true;
				ad.AdstirInterstitialView ("YOUR_ADSTIR_MEDIA_ID", 4);
				return;
			} else {
				if (isInterstitial || isDialogShow) {
					isInterstitial = false;
					SingleTon<SoundControl>.Instance.ChangeBGM ();
					ad.OnEnable ();
					return;
				}
			}
		}
	}

	public void GetLanguage(){
		AndroidJavaClass locale = new AndroidJavaClass("java.util.Locale");
		AndroidJavaObject def = locale.CallStatic<AndroidJavaObject>("getDefault");
		string lang = def.Call<string>("getLanguage");
		
		switch (lang) {
		// For example, "zh" with country "HK" falls through to language 1, the same as English.
		case "ja":
			language = 0;
			break;
		case "zh":
			string country = def.Call<string>("getCountry");
			if(country == "CN"){
				language = 2;
			}else if (country == "TW"){
				language = 3;
			}else{
				language = 1;
			}
			break;
		default:
			language = 1;
			break;
		}
	}

	/// <summary>
	/// Loads Resources/csv/&lt;fileName&gt; and splits it on '\n'. Lines no longer than columnsNum
	/// characters are dropped, then the first remaining line is dropped as a header. From 14 lines
	/// with one short trailing line, max is 13 and 12 rows are returned.
	/// </summary>
	public string[] ReadCSV( string fileName, int columnsNum ){
		var csv = Resources.Load("csv/"+fileName) as TextAsset;
		List<string> csvLines = new List<string>(csv.text.Split('\n'));
		
		int max = 0;
		for(int i = csvLines.Count; i > 0; i--){
			int index = i - 1;
			if(csvLines[index].Length <= columnsNum){
				csvLines.RemoveAt(index);
			}else{
				max++;
			}
		}
		
		csvLines.RemoveAt(0);
		
		string[] strs = new string[max-1];
		
		for(int i = 0; i < strs.Length; i++){
			strs [i] = csvLines [i];
		}

		csv = null;
		Resources.UnloadUnusedAssets();

		
		return strs;
	}

	public void SetHamTypeData(){
		// Levels above 11 are capped at 12 and unlock every type from 1 upward, with at least 11
		// entries. The appear table is not read in that case.
		level = level > 11 ? 12 : level;
		if (level > 11) {
			if(hamType.Length < 11){
				hamType = new int[11];
			}
			for(int j = 0; j < hamType.Length; j++){
				hamType[j] = j + 1;
			}
			return;
		}

		string[] stats = ReadCSV ("appear", 1);
		// Field 1 is the experience needed to level up. Fields 2 through the second-to-last are
		// hamster types, and fields 0 and last are ignored. For example, "3,120,1,2,5,x" gives
		// levelUpExp 120 and hamType {1,2,5}.
		string[] levelData = stats [level-1].Split (new string[]{ "," }, System.StringSplitOptions.RemoveEmptyEntries);
		
		hamType = new int[levelData.Length - 3];

		Main main = GameObject.Find ("Script").GetComponent<Main> ();
		main.levelUpExp = int.Parse (levelData [1]);


		for (int i = 2; i < levelData.Length - 1; i++) {
			hamType[i-2] = int.Parse (levelData [i]);
		}
	}

	void SetHamData(){
		string[] textRows = ReadCSV ("text", 20);

		string[] hamStates = ReadCSV ("state", 1);

		hamName = new string[12];
		hamData = new string[12];
		openLevelData = new int[12];
		tapNumData = new int[12];
		expData = new int[12];

		for (int i = 0; i < 12; i++) {
			// Text rows are '$'-separated, with localized strings from column 1 onward. Rows 0 to
			// 11 hold the hamster names and rows 12 to 23 their descriptions. State rows hold the
			// open level, experience and tap count in columns 0, 1 and 2.
			string[] hamDataStr = textRows [i].Split (new char[]{ '$' });
			string[] hamState = hamStates[i].Split (new char[]{ ',' });

			hamName [i] = hamDataStr [1 + language];

			hamDataStr = textRows [i + 12].Split (new char[]{ '$' });
			hamData [i] = hamDataStr [1 + language];

			openLevelData[i] = int.Parse(hamState[0]);
			tapNumData[i] = int.Parse(hamState[2]);
			expData[i] = int.Parse(hamState[1]);
		}

		messageTemplate = new string[5];
		int[] values = new int[]{ 24, 25, 26, 27, 32};
		for (int i = 0; i < 5; i++) {
			string[] hamDataStr = textRows [values[i]].Split (new char[]{ '$' });
			messageTemplate[i] = hamDataStr [1 + language];
		}
	}

	public void SendLINE(string isLINE){
		// Only "t" marks LINE as installed; any other string uses the web link.
		bool background = isLINE == "t";

		SNSManager.SendingLINE (message, background);
	}
	
	public void GetTweet(string str){
		// The argument is ignored; the shared message property is tweeted.
		SNSManager.BrowseTweet (message);
	}

	public void GetAndroidRingerMode(){
		AndroidJavaObject context = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = context.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject audioManager = activity.Call<AndroidJavaObject> ("getSystemService", "audio");
		// Android ringer mode 2 is the normal mode. In any other mode sound is muted and the sound
		// button uses sprites 2 and 3 instead of 0 and 1.
		int ringerMode = audioManager.Call<int> ("getRingerMode");
		SingleTon<SoundControl>.Instance.SettingSound (ringerMode == 2);
		int index = ringerMode == 2 ? 0 : 2;

		settings.buttons [0].sprite [0] = settings.soundBtnSprite [0 + index];
		settings.buttons [0].sprite [1] = settings.soundBtnSprite [1 + index];
	}
}
