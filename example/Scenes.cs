/*
 * The game's two scenes, built in code in place of Unity's scene files: every object the scripts
 * find by name and every field the scene sets. Sprites, materials and the animation database are
 * blank objects with names. The dialogs lie around x 1500, in DialogCamera's view.
 */
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>Starts the game afresh: registers both scenes and loads the first one.</summary>
    public static void Setup(string firstScene = "Loading", int seed = 0)
    {
        // The seed goes to Engine.Reset before anything is registered; the builders are handed
        // over by name and not run here, and firstScene has to be "Loading" or "Main".
        Engine.Reset(seed);
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Main", BuildMain);
        Engine.LoadScene(firstScene);
    }

    static void BuildLoading()
    {
        GameObject camera = Make("Main Camera", null, 0, 0, -10);
        // Camera.main looks for this tag, so this camera becomes Camera.main while the scene is
        // live.
        camera.tag = "MainCamera";
        // Half the view's height is 4.8 units here, so the ham at y -2 maps to ny = -2 / 4.8 ≈
        // -0.42, about 29% of the way up the screen.
        camera.AddComponent<Camera>().orthographicSize = 4.8f;
        Make("bg", null, 0, 0).AddComponent<SpriteRenderer>();
        // The fade sprite starts with alpha 0, fully clear, and sits at z -1, one step nearer the
        // camera than the bg at z 0.
        Make("fade", null, 0, 0, -1).AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        GameObject ham = Make("ham", null, 0, -2);
        ham.AddComponent<SpriteRenderer>().sprite = Blank("loading_ham");
        Make("Loading", null, 0, 0).AddComponent<Loading>().ham = ham.transform;
    }

    static void BuildMain()
    {
        GameObject mainCamera = Make("Main Camera", null, 0, 0, -10);
        mainCamera.tag = "MainCamera";
        // Half the height is 640 units here, so world units act as pixels of a 1280-high layout;
        // the hamsters at y -810 start below the bottom edge, since -810 / 640 ≈ -1.27.
        mainCamera.AddComponent<Camera>().orthographicSize = 640;
        GameObject dialogCamera = Make("DialogCamera", null, 1500, 0, -10);
        // Main Camera sees out to x = 640 times the screen's aspect, so for an aspect below about
        // 2.3, x 1500 is off its screen and Host.ScreenPoint reaches the dialogs through a camera
        // that shows them, such as this one.
        dialogCamera.AddComponent<Camera>().orthographicSize = 500;
        dialogCamera.AddComponent<AdstirPlugin>();
        SsAssetDatabase database = new SsAssetDatabase { name = "SsAssetDB" };
        Material colHamMat = new Material { name = "colHamMat" };

        // The dialogs are built before GameManager so they can be stored in its fields below, and
        // each builder leaves its root inactive.
        Setting settings = BuildSetting();
        Collection collection = BuildCollection(database, colHamMat);
        Infomation info = BuildInfomation(database, colHamMat);

        Main main = Make("Script", null, 0, 0).AddComponent<Main>();
        // These are ten digit sprites, number0 to number9, in order; Main.AddExp indexes this
        // array with a hamster's exp.
        main.numbers = Enumerable.Range(0, 10).Select(i => Blank("number" + i)).ToArray();

        Transform hamsters = Make("Hamster", null, 0, 0).transform;
        // There is one x per hole, and hole numbers run from 1 to 3; Main.Start finds the hamsters
        // with GameObject.Find by the names Hamster0 to Hamster2, so those names must keep this
        // form.
        float[] xs = { -228, -8, 221 };
        for (int i = 0; i < 3; i++)
        {
            GameObject ham = Make("Hamster" + i, hamsters, xs[i], -810, -1);
            Character character = ham.AddComponent<Character>();
            character.SsAssetDB = database;
            character.holePosNum = i + 1;
            character.materials = new[] { new Material { name = "ham_mat" + i + "_1" }, new Material { name = "ham_mat" + i + "_2" } };
            ham.AddComponent<SsSprite>();
            ham.AddComponent<AudioSource>();
            // Physics2D.Raycast only hits objects with a BoxCollider2D, so without one the hamster
            // could not be touched.
            Collider(ham, 150, 200);
        }

        GameManager manager = Make("GameManager", null, 0, 0).AddComponent<GameManager>();
        manager.settings = settings;
        manager.collection = collection;
        manager.info = info;
        manager.hamType = new int[0];

        Make("FacebookManager", null, 0, 0).AddComponent<FacebookManager>();

        GameObject panel = Make("Panel", null, 0, 380, -5);
        panel.AddComponent<SpriteRenderer>().sprite = Blank("panel_exp");
        Make("PanelNumber", panel.transform, 0, 0, -1).AddComponent<SpriteRenderer>();
        main.panel = panel.AddComponent<Panel>();

        // Main.TouchDown compares the hit object's name against SettingBtn and CollectionBtn, so
        // these names must not change; at z -2 the buttons win over a hamster at z -1 where they
        // overlap, because Raycast keeps the lowest z.
        Collider(Show(Make("SettingBtn", null, -280, 560, -2), "btn_setting"), 100, 100);
        Collider(Show(Make("CollectionBtn", null, 280, 560, -2), "btn_collection"), 100, 100);
    }

    static Setting BuildSetting()
    {
        GameObject root = Make("Setting", null, 1500, 0, -5);
        Setting settings = root.AddComponent<Setting>();
        settings.hamTapNum = Text("TapNum", root.transform, 0, 200);
        settings.buttons = new[] { "SoundBtn", "HelpBtn", "CreditBtn", "SettingClose" }
            .Select((name, i) => MakeButton(name, root.transform, 0, 80 - 120 * i, 300, 80)).ToArray();
        settings.soundBtnSprite = new[] { "sound_on", "sound_on_push", "sound_off", "sound_off_push" }.Select(Blank).ToArray();
        // Physics2D.Raycast skips objects that are not active in the hierarchy, so while the root
        // is inactive none of its buttons can be hit.
        root.SetActive(false);
        return settings;
    }

    static Collection BuildCollection(SsAssetDatabase database, Material colHamMat)
    {
        // The root stays at x 0 and the page's children carry x 1500 themselves, so their world x
        // is 1500.
        GameObject root = Make("Collection", null, 0, 0, -4);
        Collection collection = root.AddComponent<Collection>();
        collection.SsAssetDB = database;
        collection.colHamMat = colHamMat;

        Transform page = Make("CollectionPage", root.transform, 0, 0).transform;
        Text("HamsterName", page, 1500, 250);
        Text("HamsterDescript", page, 1500, -150);
        GameObject hamster = Make("CollectionHamster", page, 1500, 130, -1);
        hamster.AddComponent<SsSprite>();
        Collider(hamster, 200, 160);
        // SlideArea lies at z 2, behind the hamster at z -1, so inside the hamster's 200 by 160
        // box a touch hits the hamster, and elsewhere it hits the slide area.
        Collider(Make("SlideArea", page, 1500, 0, 2), 520, 600);
        Show(Make("Question", page, 1500, 130, -1), "question");

        Transform sns = Make("CollectionSNS", root.transform, 1500, 400).transform;
        collection.snsButtons = new[] { "LINE_col", "Twitter_col", "Facebook_col" }
            .Select((name, i) => MakeButton(name, sns, -120 + 120 * i, 0, 100, 80)).ToArray();
        collection.controlButtons = new[] { "Prev_col", "Close_col", "Next_col" }
            .Select((name, i) => MakeButton(name, root.transform, 1330 + 170 * i, -420, 100, 80)).ToArray();
        // The names come out as Radio01 to Radio12, and x runs from 1280 to 1720 in steps of 40;
        // width 0 leaves them without colliders, so touches pass through them.
        collection.radioButton = Enumerable.Range(1, 12).Select(i => MakeButton("Radio" + i.ToString("00"), root.transform, 1280 + 40 * (i - 1), -340, 0, 0)).ToArray();
        root.SetActive(false);
        return collection;
    }

    static Infomation BuildInfomation(SsAssetDatabase database, Material colHamMat)
    {
        GameObject root = Make("Infomation", null, 0, 0);
        Infomation info = root.AddComponent<Infomation>();
        info.SsAssetDB = database;
        info.colHamMat = colHamMat;
        info.num = Enumerable.Range(1, 4).Select(i => Blank("num" + i)).ToArray();

        Transform slide = Make("InfoBase", root.transform, 0, 0).transform;
        Collider(Show(Make("BG", slide, 1500, 0, -10), "info_bg"), 520, 760);
        Make("InfoPanel", slide, 1500, 60, -12).AddComponent<SpriteRenderer>();
        info.link = new[] { Text("link1", slide, 1480, -80), Text("link2", slide, 1425, -100) };
        // The links lie inside BG's 520 by 760 box; at z -15, nearer than BG's -10, they are what
        // Raycast returns there rather than BG.
        foreach (TextMesh link in info.link) Collider(link.gameObject, 400, 60).transform.SetZ(-15);

        Text("InfoTxt1", root.transform, 1500, 100).transform.SetZ(-20);
        Text("InfoTxt2", root.transform, 1500, -60).transform.SetZ(-20);
        Transform sns = Make("InfoSNS", root.transform, 1500, -220, -20).transform;
        foreach (var (name, i) in new[] { "LINE", "Twitter", "Facebook" }.Select((n, i) => (n, i)))
            MakeButton(name, sns, -120 + 120 * i, 0, 100, 80);
        MakeButton("CloseBtn", root.transform, 1500, -280, 160, 80).transform.SetZ(-20);
        Transform control = Make("InfoControl", root.transform, 1500, -300, -20).transform;
        MakeButton("Next_info", control, 150, 0, 100, 80);
        MakeButton("Prev_info", control, -150, 0, 100, 80);
        Transform pageNumber = Make("InfoPageNum", root.transform, 1500, -300, -20).transform;
        Make("LNum_info", pageNumber, -30, 0).AddComponent<SpriteRenderer>();
        Make("RNum_info", pageNumber, 30, 0).AddComponent<SpriteRenderer>();
        Make("OpenHamster", root.transform, 1500, 60, -20).AddComponent<SsSprite>();
        Animation(Make("InfoWaitAnim", root.transform, 1500, 0, -20), "wait");

        info.capybara = Make("Capybara", root.transform, 1500, 0, -20);
        Text("capybaraText", info.capybara.transform, 0, 200);
        Make("OpenCapybara", info.capybara.transform, 0, 0).AddComponent<SsSprite>();

        Transform sending = Make("FacebookSendingItem", root.transform, 1500, 0, -25).transform;
        Text("sendingText", sending, 0, 100);
        Animation(Make("WaitAnim", sending, 0, -50), "fb_wait");
        MakeButton("FBClose", sending, 0, -100, 160, 80);

        root.SetActive(false);
        return info;
    }

    static GameObject Make(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so x, y and z are taken relative to it; with a
        // null parent they are world coordinates.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Sprite Blank(string name) => new Sprite { name = name };

    static GameObject Show(GameObject go, string sprite)
    {
        go.AddComponent<SpriteRenderer>().sprite = Blank(sprite);
        return go;
    }

    static GameObject Collider(GameObject go, float width, float height)
    {
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }

    static TextMesh Text(string name, Transform parent, float x, float y) => Make(name, parent, x, y).AddComponent<TextMesh>();

    /// <summary>A two-sprite Button; a size of 0 gives it no collider.</summary>
    static Button MakeButton(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        Button button = go.AddComponent<Button>();
        button.sprite = new[] { Blank(name + "_0"), Blank(name + "_1") };
        if (width > 0) Collider(go, width, height);
        return button;
    }

    static void Animation(GameObject go, string name)
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CellAnimation>().sprite = Enumerable.Range(1, 6).Select(i => Blank(name + i)).ToArray();
    }
}
