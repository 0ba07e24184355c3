/*
 * Shows a logo chosen by device language while the "Main" scene loads asynchronously with
 * activation held back, swinging ham back and forth. Start launches LoadScene, which stores the
 * AsyncOperation that Update polls. Once loading reaches 0.9 and 1.5 seconds have passed, Update
 * fades in a white overlay and then allows the scene to activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;

public class Loading : MonoBehaviour
{
    public Transform ham;
    AsyncOperation async;
    SpriteRenderer bg, fade;
    float time;
    bool nextScene;
    float angle;
    bool isRight = true;

    void Awake()
    {
        this.bg = GameObject.Find("bg").GetComponent<SpriteRenderer>();
        this.fade = GameObject.Find("fade").GetComponent<SpriteRenderer>();

        var camera = Camera.main;
        float size = camera.orthographicSize;
        camera.SetScreenSize(640, 960);
        camera.orthographicSize = size;

        // Stretches the background against 16:9: a 640x960 screen gives 1.5 for wScale and about
        // 1.185 for the width scale.
        float wScale = (float)Screen.height / Screen.width;
        float norScale = 1.7777778f;
        float value = norScale / wScale;
        bg.transform.localScale = new Vector3(value, 1f, 1f);

        int lan = GetLanguage();
        string path = "Image/logo_" + lan.ToString();

        this.bg.sprite = Resources.Load<Sprite>(path);

		// Index 0 moves ham to x -1.35 to fit that logo.
		if(lan == 0){
			ham.SetX(-1.35f);
		}
    }

    void Start()
    {
        time = 0f;
        StartCoroutine("LoadScene");
		angle = 0;
		isRight = false;
	}

    void Update()
    {
        time += Time.deltaTime;

		// The angle swings between about -15 and 15 degrees at 50 degrees per second.
		if(isRight){
			angle -= Time.deltaTime * 50f;
			if(angle < -15f){
				isRight = false;
			}
		}else{
			angle += Time.deltaTime * 50f;
			if(angle > 15f){
				isRight = true;
			}
		}

		ham.eulerAngles = Vector3.forward * angle;

        if (!nextScene)
        {
            // With activation disabled, progress stops at 0.9, so that value signals the load is
            // ready; the screen must also have shown for 1.5 seconds.
            if (async.progress >= 0.9f)
            {
                if (time < 1.5f || 0 > Input.touchCount) { return; }
                nextScene = true;
                time = 0;
            }
        }

        if (nextScene)
        {
            // time also rises at the top of Update, so alpha climbs about 2 per second and passes
            // 0.8 after roughly 0.4 seconds.
            time += Time.deltaTime;
            Color c = Color.white;
            c.a = time;
            fade.color = c;

            if (fade.color.a > 0.8f)
            {
                // Snaps the overlay opaque and drops the logo before the new scene activates.
                fade.color = Color.white;
                bg.sprite = null;
                Resources.UnloadUnusedAssets();
                async.allowSceneActivation = true;
            }
        }
    }

    IEnumerator LoadScene()
    {
        async = Application.LoadLevelAsync("Main");
        async.allowSceneActivation = false;

        // Yields each frame; isDone stays false until Update allows activation.
        while (!async.isDone)
        {
            yield return new WaitForSeconds(0);
        }

        yield return async;

    }

    /// <summary>
    /// Reads the Android default Locale: "ja" gives 0, "en" gives 1, "zh" gives 2 for country CN, 3
    /// for TW and 1 otherwise, and any other language gives 1.
    /// </summary>
    int GetLanguage()
    {
        int lan = 0;

        //獲得系統語言 
        AndroidJavaClass languageClass = new AndroidJavaClass("java.util.Locale");
        AndroidJavaObject defaultLocale = languageClass.CallStatic<AndroidJavaObject>("getDefault");
        string language = defaultLocale.Call<string>("getLanguage");

        switch (language)
        {
            case "ja":
                lan = 0;
                break;
            case "en":
                lan = 1;
                break;
            case "zh":
                string country = defaultLocale.Call<string>("getCountry");

                if (country == "CN")
                {
                    lan = 2;
                }
                else if (country == "TW")
                {
                    lan = 3;
                }
                else
                {
                    lan = 1;
                }
                break;
            default:
                lan = 1;
                break;
        }

        return lan;
    }

}
