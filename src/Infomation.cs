/*
 * Drives one reusable pop-up. A caller opens it with OpenInfomation to choose a size layout and a
 * content type, then fills it through SetText, SetLink or SetOpenHamster. Touches are hit-tested
 * with a 2D raycast from the dialog camera. TouchDown only records which button was pressed, or
 * starts a page drag, and TouchUp carries out the action, so the two share the tapButton field and
 * must come in pairs. Multi-page content (help images for type 1, credit prefabs for type 6) is
 * paged by a state machine in Update: it slides moveObj off one side, swaps the page in SetPage,
 * and eases the content back to basePosition.
 */
using UnityEngine;
using System;

public class Infomation : MonoBehaviour {

    /// <summary>
    /// Indices into SNSButtons, in the same order Awake fills that array.
    /// </summary>
    private const int LINE = 0;
    private const int Twitter = 1;
    private const int Facebook = 2;

    /// <summary>
    /// Page-drag states: slide follows the finger, speedUp pushes the content off screen to change
    /// page, and speedDown eases it back before returning to idle.
    /// </summary>
    private enum TapState {
        idle = 0,
        slide,
        speedUp,
        speedDown
    }

    /// <summary>
    /// Page-number digit sprites indexed by page. SetPage reads num[pageNum] and OpenInfomation
    /// reads num[maxPage - 1], so this array needs at least as many entries as the largest page
    /// count.
    /// </summary>
    public Sprite[] num = new Sprite[3];
    /// <summary>
    /// Text meshes that show link URLs; TouchDown opens whatever text they currently hold.
    /// </summary>
    public TextMesh[] link = new TextMesh[2];

    public SsAssetDatabase SsAssetDB;
    public Material colHamMat;
    public Camera dialogCamera;
    public Button closeButton;
    public GameObject capybara;

    private LayerMask layerMask;

    private Button tapButton;
    private Button[] SNSButtons = new Button[3];
    private Button[] controlButtons = new Button[2];

    /// <summary>
    /// Paused when the dialog opens and restarted when it closes.
    /// </summary>
    private Character[] hamsters = new Character[3];

    private SpriteRenderer[] page = new SpriteRenderer[2];

    private TextMesh[] textMesh = new TextMesh[2];
    private SpriteRenderer panel;

    /// <summary>
    /// Help sprites loaded for type 1 and credit prefab instances created for type 6; both are
    /// released when the reader moves past the last page.
    /// </summary>
    private Sprite[] introduction = new Sprite[3];
    private GameObject[] credit = new GameObject[4];

    private Transform bg;
    private Transform cellAnim;
    private Transform moveObj;
    private Vector3 basePosition;

    /// <summary>
    /// Indices 0 to 2 feed the credit-page links, and all five are opened by tagged objects in
    /// TouchDown; index 4 is also shown on credit page 3.
    /// </summary>
    private string[] links = new string[] { "http://www.studio-one.example", "http://www.studio-two.example/", "http://www.studio-three.example", "https://video.example/channel/sample-channel", "https://social.example/pages/SampleStudio/100000000000001" };
    /// <summary>
    /// Text passed to the SNS senders; it is set by SetText or SecretOpen.
    /// </summary>
    private string message;

    private SsSprite levelUpHam;
    private SsAnimation shippo;
    private SsAnimation push;

    /// <summary>
    /// Zero-based current page. lastPage is the page count from maxPage; 0 means no paging, so
    /// TouchDown then ignores drags on BG.
    /// </summary>
    private int pageNum;
    private int lastPage;

    /// <summary>
    /// Content type passed to OpenInfomation, read by SetPage to choose between help and credit
    /// pages.
    /// </summary>
    private int state;

    private float speed;
    /// <summary>
    /// move adds up the horizontal drag in world units since the drag or the last page push; speed
    /// is the translation applied each frame.
    /// </summary>
    private float move;

    private float currentPosX;

    private Sprite targetSprite;

    private TapState tapState;

    void Awake() {

        // A closeButton assigned in the inspector skips every scene lookup below.
        if (closeButton != null) {
            return;
        }

        closeButton = GameObject.Find("CloseBtn").SafeGetComponent<Button>();

        SNSButtons[0] = GameObject.Find("LINE").SafeGetComponent<Button>();
        SNSButtons[1] = GameObject.Find("Twitter").SafeGetComponent<Button>();
        SNSButtons[2] = GameObject.Find("Facebook").SafeGetComponent<Button>();

        bg = GameObject.Find("BG").transform;

        textMesh[0] = GameObject.Find("InfoTxt1").SafeGetComponent<TextMesh>();
        textMesh[1] = GameObject.Find("InfoTxt2").SafeGetComponent<TextMesh>();

        dialogCamera = GameObject.Find("DialogCamera").camera;
        message = string.Empty;

        for (int i = 0; i < hamsters.Length; i++) {
            hamsters[i] = GameObject.Find("Hamster" + i).SafeGetComponent<Character>();
        }

        levelUpHam = GameObject.Find("OpenHamster").SafeGetComponent<SsSprite>();

        panel = GameObject.Find("InfoPanel").SafeGetComponent<SpriteRenderer>();
        controlButtons[0] = GameObject.Find("Next_info").SafeGetComponent<Button>();
        controlButtons[1] = GameObject.Find("Prev_info").SafeGetComponent<Button>();

        page[0] = GameObject.Find("LNum_info").SafeGetComponent<SpriteRenderer>();
        page[1] = GameObject.Find("RNum_info").SafeGetComponent<SpriteRenderer>();

        cellAnim = GameObject.Find("InfoWaitAnim").transform;

        // The parent of BG is what the paging animation slides.
        moveObj = bg.parent;

        // Local position the content snaps back to when a slide settles.
        basePosition = Vector3.zero;

    }

    // Use this for initialization
    void Start() {

        layerMask = ~(1 << LayerMask.NameToLayer("Dialog"));

        // Sets the dialog camera zoom from the main camera: a size of exactly 600 gives 550, and
        // anything else gives 500.
        if (Camera.main.orthographicSize == 600) {
            dialogCamera.orthographicSize = 550;
        } else {
            dialogCamera.orthographicSize = 500;
        }

        pageNum = 0;

        // The dialog stays hidden unless GameManager records one as showing.
        if (!SingleTon<GameManager>.Instance.isDialogShow) {
            gameObject.SetActive(false);
        }

        // secretOpen equal to 2 means a secret reveal is still pending, so it is shown again;
        // closing it sets the value to 3.
        if (SingleTon<GameManager>.Instance.secretOpen == 2) {
            SecretOpen();
        } else {
            capybara.SetActive(false);
        }

        move = 0;
    }

    /// <summary>
    /// Hides every optional part and restores the default scale and line spacing, so each
    /// OpenInfomation starts from the same baseline.
    /// </summary>
    private void Reset() {
        for (int i = 0; i < textMesh.Length; i++) {
            textMesh[i].gameObject.SetActive(false);
            textMesh[i].lineSpacing = 1.25f;
        }

        controlButtons[0].transform.parent.gameObject.SetActive(false);
        page[0].transform.parent.gameObject.SetActive(false);
        panel.gameObject.SetActive(false);

        SNSButtons[0].transform.parent.gameObject.SetActive(false);

        levelUpHam.gameObject.SetActive(false);
        bg.localScale = Vector3.one;

        closeButton.gameObject.SetActive(true);

        cellAnim.gameObject.SetActive(false);

        link[0].gameObject.SetActive(false);
        link[1].gameObject.SetActive(false);

    }

    /// <summary>
    /// Routes touch begin and end to TouchDown and TouchUp, then advances the paging animation.
    /// </summary>
    void Update() {

        if (Input.touchCount > 0) {

            if (Input.touches[0].phase == TouchPhase.Began) {
                TouchDown(Input.touches[0].position);
            }

            if (Input.touches[0].phase == TouchPhase.Ended) {
                TouchUp();
            }
        }

        switch (tapState) {

            case TapState.slide:
                    // Each frame the content moves by the finger's change in world x. For example,
                    // dragging from x 0 to x -160 makes move -160. That is past 150, so speed
                    // becomes -100.5 and speedUp heads toward the next page.
                    if (Input.touchCount == 0) {
                        TouchUp();
                        break;
                    }
                    Vector3 p = Input.touches[0].position;
                    p = dialogCamera.ScreenToWorldPoint(p);
                    float difference = p.x - currentPosX;
                    move += difference;
                    moveObj.Translate(difference * Vector3.right);
                    currentPosX = p.x;

                    if (move > 150 || move < -150) {
                        speed = move > 0 ? 100.5f : -100.5f;
                        move = 0;
                        tapState = TapState.speedUp;
                    }

                    // Rubber-band at the ends: a drag of more than 100 right on the first page, or
                    // more than 100 left on the last page, bounces back with a small opposing
                    // speed.
                    if (pageNum == 0 && move > 100) {
                        speed = -30;
                        tapState = TapState.speedDown;
                    } else if (pageNum == lastPage - 1 && move < -100) {
                        speed = 30;
                        tapState = TapState.speedDown;
                    }

                break;
                
            case TapState.speedUp:

                // Speed grows by 1% per frame, for example -100.5 becomes about -101.5.
                speed *= 1.01f;

                // Past +400 the content has left to the right, so it reappears at -380 showing the
                // previous page; past -400 it reappears at +380 showing the next page. speedDown
                // then settles it at the center.
                if (moveObj.localPosition.x > 400) {
                    if (pageNum >= 1) {
                        moveObj.localPosition = Vector3.right * -380f;
                        moveObj.SetZ(-3f);
                        pageNum--;
                        SetPage();
                    } else {
                        // With no earlier page, the motion reverses instead of wrapping.
                        speed = -30;
                    }

                    tapState = TapState.speedDown;
                } else if (moveObj.localPosition.x < -400) {
                    if (pageNum < lastPage - 1) {
                        moveObj.localPosition = Vector3.right * 380f;
                        moveObj.SetZ(-3f);
                        pageNum++;
                        SetPage();
                    } else {
                        speed = 30;
                    }

                    tapState = TapState.speedDown;
                } else {
                    moveObj.Translate(Vector3.right * speed);

                }

                break;

            case TapState.speedDown:

                // Speed shrinks by 30% per frame. From 100.5 it falls below 5 after 9 frames, and
                // the content then snaps exactly to basePosition.
                speed *= 0.7f;

                if (speed < 5 && speed > -5) {
                    moveObj.localPosition = basePosition;
                    speed = 0;
                    move = 0;
                    tapState = TapState.idle;
                }

                moveObj.Translate(Vector3.right * speed);

                break;

        }
    }


    private void TouchDown(Vector3 touchPt) {
        // Casts a short upward 2D ray from the touch point and dispatches on the name of the
        // object it hits.
        Vector2 p = dialogCamera.ScreenToWorldPoint(touchPt);

        RaycastHit2D hit = Physics2D.Raycast(p, Vector2.up, 10f, layerMask);

        if (!hit) {
            return;
        }

        string name = hit.transform.name;

        switch (name) {

            case "LINE":
                tapButton = SNSButtons[LINE];
                break;
            case "Twitter":
                tapButton = SNSButtons[Twitter];
                break;
            case "Facebook":
                tapButton = SNSButtons[Facebook];
                break;
            case "CloseBtn":
                tapButton = closeButton;
                break;
            case "Next_info":
                // Page buttons are ignored while a slide animation is running.
                if (tapState != TapState.idle) {
                    return;
                }

                tapButton = controlButtons[0];
                break;
            case "Prev_info":
                if (tapState != TapState.idle) {
                    return;
                }

                tapButton = controlButtons[1];
                break;

            case "link1":
                string url = link[0].text;
                // Credit page 3 shows links[4] with an inserted line break (see SetPage), so the
                // unbroken URL is opened instead of the text.
                if (pageNum == 3) {
                    url = links[4];
                }
                Application.OpenURL(url);
                return;

            case "link2":
                Application.OpenURL(link[1].text);
                return;

            case "FBCloseSending":
            case "FBClose":
                // These Facebook buttons are not cached, so they are looked up by name on every
                // tap.
                tapButton = GameObject.Find(name).GetComponent<Button>();
                break;

            case "BG":
                // Dragging is allowed only when the dialog has pages.
                if (lastPage == 0) {
                    return;
                }
                tapState = TapState.slide;
                currentPosX = dialogCamera.ScreenToWorldPoint(touchPt).x;
                return;

            default:
                // Tagged partner objects open their link at once and return without setting
                // tapButton.
                switch (hit.transform.tag) {
                    case "prirorix":
                        Application.OpenURL(links[0]);
                        break;
                    case "valdaRex":
                        Application.OpenURL(links[1]);
                        break;
                    case "brarador":
                        Application.OpenURL(links[2]);
                        break;
                    case "special":
                        Application.OpenURL(links[3]);
                        break;
                    case "calsalia":
                        Application.OpenURL(links[4]);
                        break;

                }
                return;

        }

        // Reached only when a case above chose a button; it is marked pressed now and acted on in
        // TouchUp.
        tapButton.isTap = true;
    }

    private void TouchUp() {
        // Releasing a drag sets speed to the remaining distance from basePosition. The content
        // moves back while speedDown decays it, then snaps into place.
        if (tapState == TapState.slide) {
            tapState = TapState.speedDown;
            speed = basePosition.x - moveObj.localPosition.x;
        }

        // Drags, links and misses leave tapButton empty, so nothing more happens.
        if (!tapButton) {
            return;
        }

        switch (tapButton.name) {

            case "LINE":
                SNSManager.AndroidSendingLINE(message);
                break;

            case "Twitter":
                SNSManager.SendingTweet(message);
                break;

            case "Facebook":
                SNSManager.SendingFacebook(message);
                break;

            case "CloseBtn":
                // Closing resumes time, clears the dialog flag, and restarts hamster actions only
                // when the collection screen is not open.
                gameObject.SetActive(false);
                Time.timeScale = 1;
                SingleTon<GameManager>.Instance.isDialogShow = false;

                levelUpHam.gameObject.SetActive(false);

                if (!SingleTon<GameManager>.Instance.collection.gameObject.activeSelf) {
                    for (int i = 0; i < hamsters.Length; i++) {
                        hamsters[i].RestartAction();
                    }
                }

                // A visible capybara means the secret was being shown; setting secretOpen to 3
                // keeps Start from showing it again.
                if (capybara.activeSelf) {
                    capybara.SetActive(false);
                    SingleTon<GameManager>.Instance.secretOpen = 3;
                }

                pageNum = 0;
                Reset();
                break;
            case "Next_info":
            case "Prev_info":

                // Next on the last page closes the dialog instead of paging. With level 1 and exp
                // 0 only hamster index 1 is restarted; otherwise all three are. Credit instances
                // are destroyed up to the first empty slot, help sprites are dropped, and unused
                // assets are unloaded. The early return skips the shared cleanup because tapButton
                // is already cleared here.
                if (pageNum == lastPage - 1 && tapButton.name == "Next_info") {
                    Time.timeScale = 1;
                    SingleTon<GameManager>.Instance.isDialogShow = false;
                    gameObject.SetActive(false);
                    pageNum = 0;
                    page[0].sprite = num[0];

                    int startIndex = 0;
                    int endIndex = hamsters.Length;

                    if (SingleTon<GameManager>.Instance.level == 1 && SingleTon<GameManager>.Instance.exp == 0) {
                        startIndex = 1;
                        endIndex = hamsters.Length - 1;
                    }

                    for (int i = startIndex; i < endIndex; i++) {
                        hamsters[i].RestartAction();
                    }

                    tapButton.isTap = false;
                    tapButton = null;

                    for (int i = 0; i < credit.Length; i++) {
                        if (credit[i] == null) {
                            break;
                        }
                        Destroy(credit[i]);
                        credit[i] = null;
                    }

                    for (int i = 0; i < introduction.Length; i++) {
                        introduction[i] = null;
                    }

                    Resources.UnloadUnusedAssets();

                    return;
                }

                // Otherwise Next pushes the content left at -100.5 and Prev pushes it right at
                // 100.5; speedUp changes the page at ±400.
                tapState = TapState.speedUp;
                speed = tapButton.name == "Next_info" ? -100.5f : 100.5f;
                break;

            case "FBCloseSending":
                SNSManager.SendFbManager();
                break;
            case "FBClose":

                FacebookManager fManager = GameObject.Find("FacebookManager").GetComponent<FacebookManager>();
                fManager.facebookSending.SetActive(false);

                // FBClose also hides the dialog when it holds no message text and no capybara.
                if (textMesh[0].text == string.Empty && !capybara.activeSelf) {
                    gameObject.SetActive(false);
                }

                break;
        }

        tapButton.isTap = false;
        tapButton = null;
    }

    /// <summary>
    /// Builds a two-digit id from the level, for example 7 gives "07" and 12 stays "12"; a secret
    /// reveal forces "12". The texture ham_ch{id}_01 goes onto colHamMat. Levels up to 10, except
    /// 9, then use the "copen" animation, so level 5 plays ham_chcopen_shippo_ssa while level 9
    /// plays ham_ch09_shippo_ssa.
    /// </summary>
    public void SetOpenHamster(bool isTouch = false, bool isSecret = false) {
        int index = SingleTon<GameManager>.Instance.level;

        string idNum = index < 10 ? "0" + index.ToString() : index.ToString();
        if (isSecret) {
            idNum = "12";
        }

        colHamMat.mainTexture = Resources.Load("HamsterImage/ham_ch" + idNum + "_01") as Texture;

        if (index != 9 && index <= 10 && !isSecret) {
            idNum = "copen";
        }

        levelUpHam.Animation = SsAssetDB.GetAnime("ham_ch" + idNum + "_shippo_ssa");

        levelUpHam.gameObject.SetActive(true);
    }

    /// <summary>
    /// Activates and resets the dialog and pauses the hamsters (only once the level is above 0). It
    /// then picks a layout from size: 0.5 or less uses 0.6 scale, 1 or more uses full scale, and
    /// anything between uses 0.8 scale, each with its own text and button heights.
    /// </summary>
    public void OpenInfomation(float size, int type, bool isSNSShow = true, bool isControlButton = false, bool isPageNum = false, int maxPage = 0, bool isCloseButton = true) {
        gameObject.SetActive(true);
        Reset();
        SingleTon<GameManager>.Instance.isDialogShow = true;

        state = type;

        if (SingleTon<GameManager>.Instance.level > 0) {
            for (int i = 0; i < hamsters.Length; i++) {
                hamsters[i].StopAction(true);
            }
        }

        if (size <= 0.5f) {
            bg.localScale = Vector3.one * 0.6f;
            textMesh[0].transform.SetY(2f);
            textMesh[1].transform.SetY(-13.5f);
            SNSButtons[0].transform.parent.SetY(-150);
            closeButton.transform.SetY(-210);
        } else if (size >= 1f) {
            bg.localScale = Vector3.one;
            textMesh[0].transform.SetY(-40f);
            textMesh[0].lineSpacing = 1;
        } else {
            bg.localScale = Vector3.one * 0.8f;
            textMesh[0].transform.SetY(100f);
            textMesh[1].transform.SetY(-60.63f);
            SNSButtons[0].transform.parent.SetY(-220);
            closeButton.transform.SetY(-280);
        }

        if (isSNSShow) {
            SNSButtons[0].transform.parent.gameObject.SetActive(true);
        }

        // Prev starts hidden because paging starts on page 0.
        if (isControlButton) {
            controlButtons[0].transform.parent.gameObject.SetActive(true);
            controlButtons[1].gameObject.SetActive(false);
        }

        closeButton.gameObject.SetActive(true);

        // The page counter takes the close button's place. Its right digit is num[maxPage - 1], so
        // maxPage must be at least 1 when isPageNum is set.
        if (isPageNum) {
            page[0].transform.parent.gameObject.SetActive(true);
            page[0].sprite = num[0];
            page[1].sprite = num[maxPage - 1];
            closeButton.gameObject.SetActive(false);
        }

        levelUpHam.gameObject.SetActive(false);

        switch (type) {

            // Type 8 shows the waiting animation only.
            case 8:
                cellAnim.gameObject.SetActive(true);
                break;

            case 6:
                // Type 6 creates credit01 to credit04 under moveObj so they slide with the page;
                // only the first is visible at start.
                Vector3 pos = new Vector3(1610f, 220f, -7f);
                for (int i = 0; i < credit.Length; i++) {
                    GameObject obj = Resources.Load("Prefab/credit0" + (i + 1)) as GameObject;
                    credit[i] = Instantiate(obj, pos, Quaternion.identity) as GameObject;
                    credit[i].transform.parent = moveObj;
                    credit[i].SetActive(false);
                }

                credit[0].SetActive(true);

                break;

            // Type 1 loads help_01 and help_02 as single sprites; help_03 is a multi-sprite asset
            // from which the sprite named help_03page is chosen.
            case 1:
                for (int i = 0; i < introduction.Length; i++) {
                    if (i != 2) {
                        introduction[i] = Resources.Load<Sprite>("Image/help_0" + (i + 1));

                    } else {
                        Sprite[] sprites = Resources.LoadAll<Sprite>("Image/help_0" + (i + 1));
                        introduction[i] = Array.Find(sprites, (sprite) => sprite.name.Equals("help_03page"));
                    }
                }

                panel.gameObject.SetActive(true);
                panel.sprite = introduction[0];

                break;

        }

        // Stored last; Update, TouchDown and TouchUp use it as the page count.
        lastPage = maxPage;

        if (!isCloseButton) {
            closeButton.gameObject.SetActive(false);
        }
    }

    public void SetText(string sendMessage, string text1, int fontSize1, string text2 = "", int fontSize2 = 0) {
        // Language 1 shrinks fonts to four fifths with integer division, for example 48 becomes 48
        // / 5 * 4 = 36. A fontSize2 of 0 leaves the second line's font unchanged.
        if (SingleTon<GameManager>.Instance.language == 1) {
            fontSize1 = fontSize1 / 5 * 4;
            fontSize2 = fontSize2 / 5 * 4;
        }

        textMesh[0].gameObject.SetActive(true);
        textMesh[1].gameObject.SetActive(true);

        message = sendMessage;

        textMesh[0].fontSize = fontSize1;
        textMesh[0].text = text1;

        if (fontSize2 != 0) {
            textMesh[1].fontSize = fontSize2;
        }

        textMesh[1].text = text2;

        // In the small layout with a second line, the first line moves up to make room.
        if (bg.localScale.x == 0.6f && text2 != string.Empty) {
            textMesh[0].transform.SetY(70f);
        }
    }

    /// <summary>
    /// Shows the link mesh at the given local x and y, keeping its depth; TouchDown opens the text
    /// set here.
    /// </summary>
    public void SetLink(TextMesh target, string url, float x, float y) {
        target.gameObject.SetActive(true);
        target.text = url;
        Vector3 pos = new Vector3(x, y, target.transform.localPosition.z);
        target.transform.localPosition = pos;
    }

    /// <summary>
    /// Updates the left page digit and the content for pageNum. Credit pages show their own links:
    /// page 1 has one, page 2 has two, page 3 shows links[4] broken before "pages" so it fits, and
    /// page 0 has none.
    /// </summary>
    private void SetPage() {
        page[0].sprite = num[pageNum];

        if (state == 1) {
            panel.sprite = introduction[pageNum];
        } else if (state == 6) {
            for (int i = 0; i < credit.Length; i++) {
                credit[i].SetActive(false);
            }
            credit[pageNum].SetActive(true);

            switch (pageNum) {

                case 1:
                    SetLink(link[0], links[0], 1480, -80);
                    link[1].gameObject.SetActive(false);
                    break;

                case 2:
                    SetLink(link[0], links[1], 1365, 170);
                    SetLink(link[1], links[2], 1425, -100);
                    break;

                case 3:
                    string url = links[4].Replace("/pages", "/\npages");
                    SetLink(link[0], url, 1340, -100);
                    link[1].gameObject.SetActive(false);
                    break;

                default:
                    link[0].gameObject.SetActive(false);
                    link[1].gameObject.SetActive(false);
                    break;
            }
        }

        // Prev is hidden only on the first page.
        if (pageNum == 0) {
            controlButtons[1].gameObject.SetActive(false);
        } else {
            controlButtons[1].gameObject.SetActive(true);
        }

    }

    public void SecretOpen() {
        // Fills messageTemplate[1] with hamName[11] in place of "/". Real newlines become a single
        // backslash, then the text is split on a literal backslash followed by n. The pieces are
        // joined without breaks for sharing and with a newline after each for display. For
        // example, pieces A and B give "AB" and "A\nB\n".
        string name = SingleTon<GameManager>.Instance.hamName[11];
        string message = string.Empty;
        string preMessage = SingleTon<GameManager>.Instance.messageTemplate[1].Replace("/", name);
        preMessage = preMessage.Replace("\n", "\\");
        string[] split = preMessage.Split(new string[] { "\\n" }, StringSplitOptions.None);

        preMessage = string.Empty;

        for (int i = 0; i < split.Length; i++) {
            message += split[i];
            preMessage += (split[i] + '\n');
        }

        // Opens the medium layout with SNS and close buttons, and no content type.
        OpenInfomation(0.8f, 0, true, false, false, 0, true);

        TextMesh text = capybara.transform.FindChild("capybaraText").GetComponent<TextMesh>();
        text.fontSize = 300;
        text.text = preMessage;
        this.message = message;

        capybara.SetActive(true);

        SsSprite hamster = capybara.transform.FindChild("OpenCapybara").GetComponent<SsSprite>();
        hamster.Animation = SsAssetDB.GetAnime("ham_ch12_shippo_ssa");
        hamster.Play();

        // Kept at 2 so Start shows the reveal again until it is closed.
        SingleTon<GameManager>.Instance.secretOpen = 2;
    }

}
