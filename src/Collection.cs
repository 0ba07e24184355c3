/*
 * A paged collection screen for twelve hamster entries (pages 0 to 11), driven by the first touch.
 * Update sends a touch that begins to TouchDown, which raycasts through the Dialog component and
 * picks a TapState, and a touch that ends to TouchUp, which acts on that state. The per-frame
 * switch then moves the panel through the slide, speedUp and speedDown states. Crossing ±400 in
 * speedUp changes pageNum and calls SetPage to refill the text and animations, and speedDown ends
 * in SetPanel, which recentres the panel and returns to idle.
 */
using System;
using UnityEngine;

public class Collection : MonoBehaviour
{
    public SsAssetDatabase SsAssetDB;
    public delegate void CloseDialogHandler();
    /// <summary>
    /// Raised when the close control is released; it is invoked without a null check, so a handler
    /// must be attached before then.
    /// </summary>
    public event CloseDialogHandler close;

    /// <summary>
    /// Records what the current touch started on and the phase of the panel's motion; Update's
    /// switch only acts on slide, speedUp and speedDown.
    /// </summary>
    private enum TapState
    {
        sns,
        control,
        hamster,
        idle,
        slide,
        speedUp,
        speedDown
    }

    /// <summary>
    /// While true, the next Update reruns SetPage and SetPanel; Start and the close control set it,
    /// and SetPage clears it.
    /// </summary>
    public bool isReset = false;
    public Button[] snsButtons = new Button[3];
    public Button[] controlButtons = new Button[3];
    /// <summary>
    /// One per page, indexed by pageNum, so it must cover indices 0 to 11.
    /// </summary>
    public Button[] radioButton = new Button[12];
    public Material colHamMat;

    private Dialog baseDialog;
    private GameObject slideArea;
    private Transform moveItem;
    private Vector3 basePosition;
    private TextMesh[] mainHamData = new TextMesh[2];
    private SsSprite hamAnim;
    /// <summary>
    /// Index 0 is the idle animation and index 1 the one shown while the hamster is held; SetPage
    /// reloads both for each page.
    /// </summary>
    private SsAnimation[] colHamAnim = new SsAnimation[2];
    private GameObject question;
    /// <summary>
    /// Set in TouchDown and read in TouchUp to know which SNS or control button was pressed.
    /// </summary>
    private int buttonIndex = 0;
    private int pageNum = 0;
    /// <summary>
    /// Copy of pageNum taken by SetPage; Update only refreshes the arrow buttons while it is
    /// outside 2..9.
    /// </summary>
    private int currentPageNum = 0;
    private float speed = 0;
    /// <summary>
    /// Drag distance accumulated since the slide began or since the last flick.
    /// </summary>
    private float move = 0;
    private float currentPosX = 0;
    /// <summary>
    /// False while the page is locked, so pressing the hamster does nothing.
    /// </summary>
    private bool isOpen = true;
    private TapState tapState = TapState.idle;

    void Awake()
    {
        mainHamData[0] = GameObject.Find("HamsterName").GetComponent<TextMesh>();
        mainHamData[1] = GameObject.Find("HamsterDescript").GetComponent<TextMesh>();

        mainHamData[0].fontSize = 325;
        mainHamData[1].fontSize = 225;

        // Language 1 gets slightly smaller name and description fonts.
        if (SingleTon<GameManager>.Instance.language == 1)
        {
            mainHamData[0].fontSize = 300;
            mainHamData[1].fontSize = 200;
        }

        hamAnim = GameObject.Find("CollectionHamster").GetComponent<SsSprite>();
        slideArea = GameObject.Find("SlideArea");
        moveItem = slideArea.transform.parent;
        basePosition = moveItem.localPosition;
        question = GameObject.Find("Question");
        // Added at runtime; its Awake finds the camera that TouchDown and the slide state use.
        baseDialog = gameObject.AddComponent<Dialog>();
    }

    void Start()
    {
        buttonIndex = 0;
        pageNum = 0;
        isReset = true;
        isOpen = true;
        tapState = TapState.idle;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // On resume, the panel is recentred and the state reset, so a drag cut off by a pause does
        // not stay mid-slide.
        if (!pauseStatus)
        {
            SetPanel();
        }
    }

    void Update()
    {
        if(Input.touchCount > 0)
        {
            if(Input.touches[0].phase == TouchPhase.Began)
            {
                TouchDown(Input.touches[0].position);
            }
            if(Input.touches[0].phase == TouchPhase.Ended)
            {
                TouchUp();
            }
        }

        if (currentPageNum > 9 || currentPageNum < 2)
        {
            // Page 0 hides the previous arrow and page 11 hides the next arrow; on page 0 the next
            // arrow is left as it is.
            if (pageNum == 0)
            {
                controlButtons[0].gameObject.SetActive(false);
            }
            else
            {
                controlButtons[0].gameObject.SetActive(true);
            }
            if (pageNum == 11)
            {
                controlButtons[2].gameObject.SetActive(false);
            }
            else if(pageNum != 0)
            {
                controlButtons[2].gameObject.SetActive(true);
            }
        }

        switch (tapState)
        {
            case TapState.hamster:
                break;
            case TapState.sns:
                break;
            case TapState.control:
                break;
            case TapState.idle:
                break;
            case TapState.slide:
                // No touch left while sliding is treated as a release.
                if (Input.touchCount == 0)
                {
                    TouchUp();
                    break;
                }
                Vector3 inputPos = Input.touches[0].position;
                inputPos = baseDialog.DialogCamera.ScreenToWorldPoint(inputPos);
                // World-space drag step, e.g. a touch moving from x 10 to x 25 moves the panel 15
                // right and adds 15 to move.
                float difference = inputPos.x - currentPosX;
                move += difference;
                moveItem.Translate(difference * Vector3.right);
                currentPosX = inputPos.x;
                // A drag beyond 150 in either direction becomes a flick at ±100.5 in the drag
                // direction; move is zeroed.
                if (move > 150f || move < -150f)
                {
                    if (move > 0)
                        speed = 100.5f;
                    else
                        speed = -100.5f;
                    move = 0;
                    tapState = TapState.speedUp;
                }
                // Bounce on an edge page. This runs after the flick check, so a drag past 150 on
                // an edge page goes to speedUp instead.
                if (pageNum == 0 && move > 100)
                {
                    speed = -30f;
                    tapState = TapState.speedDown;
                }
                else if (pageNum == 11 && move < -100)
                {
                    speed = 30f;
                    tapState = TapState.speedDown;
                }
                break;
            case TapState.speedUp:
                // Speed grows 1% a frame, e.g. 100.5 becomes about 101.5.
                speed *= 1.01f;
                // Past +400 the panel wraps to -380 for the previous page; past -400 it wraps to
                // +380 for the next. It keeps its speed in speedDown so the new page glides in.
                if (moveItem.localPosition.x > 400)
                {
                    if (pageNum >= 1)
                    {
                        moveItem.localPosition = Vector3.right * -380;
                        moveItem.SetZ(-3);
                        radioButton[pageNum].isTap = false;
                        pageNum -= 1;
                        SetPage();
                    }
                    else
                    {
                        // Page 0 has no previous page, so the panel snaps home and bounces left.
                        moveItem.localPosition = basePosition;
                        speed = -50f;
                    }
                    tapState = TapState.speedDown;
                }
                else if (moveItem.localPosition.x < -400)
                {
                    if(pageNum < 11)
                    {
                        moveItem.localPosition = Vector3.right * 380;
                        moveItem.SetZ(-3);
                        radioButton[pageNum].isTap = false;
                        pageNum += 1;
                        SetPage();
                    }
                    else
                    {
                        moveItem.localPosition = basePosition;
                        speed = 50f;
                    }
                    tapState = TapState.speedDown;
                }
                moveItem.Translate(Vector3.right * speed);
                break;
            case TapState.speedDown:
                // Speed loses 30% a frame, e.g. 30, 21, 14.7, 10.3, 7.2, 5.04, 3.5; the last value
                // is inside ±5, so the panel snaps home.
                speed *= .7f;
                if (speed < 5f && speed > -5f)
                {
                    SetPanel();
                    speed = 0;
                    move = 0;
                    tapState = TapState.idle;
                }
                moveItem.Translate(Vector3.right * speed);
                break;
            default:
                break;
        }

        if (isReset)
        {
            SetPage();
            SetPanel();
        }
    }

    void TouchDown(Vector3 touchPt)
    {
        RaycastHit2D hit = baseDialog.TouchDown(touchPt);
        // Touches are ignored while GameManager's info object is active.
        if (hit && !(SingleTon<GameManager>.Instance.info.gameObject.activeSelf))
        {
            GameObject obj = hit.transform.gameObject;
            // Hits are matched by object name, not by reference.
            if (obj.name == slideArea.name)
            {
                tapState = TapState.slide;
                currentPosX = baseDialog.DialogCamera.ScreenToWorldPoint(touchPt).x;
                for(int i = 0; i < snsButtons.Length; i++)
                {
                    snsButtons[i].gameObject.SetActive(false);
                }
            }
            else if (obj == hamAnim.gameObject)
            {
                if (isOpen)
                {
                    hamAnim.Animation = colHamAnim[1];
                    tapState = TapState.hamster;
                    SingleTon<SoundControl>.Instance.PlaySE("hamPush");
                }
            }
            else
            {
                // Other hits above world y 0 count as SNS buttons; those below count as controls,
                // and only from idle. If no name matches, buttonIndex keeps its previous value.
                if (obj.transform.position.y > 0)
                {
                    tapState = TapState.sns;
                    for (int i = 0; i < snsButtons.Length; i++)
                    {
                        if (obj.name == snsButtons[i].name)
                        {
                            buttonIndex = i;
                        }
                    }
                    snsButtons[buttonIndex].isTap = true;
                }
                else if (tapState == TapState.idle)
                {
                    tapState = TapState.control;
                    for (int i = 0; i < controlButtons.Length; i++)
                    {
                        if (obj.name == controlButtons[i].name)
                        {
                            buttonIndex = i;
                        }
                    }
                    controlButtons[buttonIndex].isTap = true;
                    for (int i = 0; i < snsButtons.Length; i++)
                    {
                        snsButtons[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    void TouchUp()
    {
        switch (tapState)
        {
            case TapState.hamster:
                hamAnim.Animation = colHamAnim[0];
                tapState = TapState.idle;
                break;
            case TapState.sns:
                // Each "/" in the template is replaced by the current page's hamster name.
                string message = SingleTon<GameManager>.Instance.messageTemplate[3].Replace("/", SingleTon<GameManager>.Instance.hamName[pageNum]);
                // Indices 0, 1 and 2 select the three SNSManager send calls, in snsButtons order.
                if (buttonIndex == 0)
                {
                    SNSManager.AndroidSendingLINE(message);
                }
                else if (buttonIndex == 1)
                {                   
                    SNSManager.SendingTweet(message);
                }
                else if(buttonIndex == 2)
                {
                    SNSManager.SendingFacebook(message);
                }
                snsButtons[buttonIndex].isTap = false;
                snsButtons[buttonIndex].playButtonSE();
                tapState = TapState.idle;
                break;
            case TapState.control:
                controlButtons[buttonIndex].isTap = false;
                // Previous arrow: a positive flick carries the panel past +400, which lowers
                // pageNum; the next arrow does the mirror image.
                if (buttonIndex == 0)
                {
                    if(pageNum > 0)
                    {
                        tapState = TapState.speedUp;
                        speed = 100.5f;
                    }
                }
                else if (buttonIndex == 1)
                {
                    // Sets isReset so the page is rebuilt on reopen, and clears the animation and
                    // unloads unused assets before raising close.
                    isReset = true;
                    baseDialog.CloseDialog(gameObject);
                    tapState = TapState.idle;
                    controlButtons[buttonIndex].playButtonSE();
                    for (int i = 0; i < snsButtons.Length; i++)
                    {
                        snsButtons[i].gameObject.SetActive(true);
                    }
                    hamAnim.Animation = null;
                    Resources.UnloadUnusedAssets();
                    close();
                }
                else if(buttonIndex == 2)
                {
                    if (pageNum < 11)
                    {
                        tapState = TapState.speedUp;
                        speed = -100.5f;
                    }
                }
                break;
            // A release after a flick finds speedUp here, which has no case, so the flick runs on.
            case TapState.slide:
                tapState = TapState.speedDown;
                // Speed starts as the offset back to basePosition, e.g. a panel at x 60 with base
                // x 0 gives -60, then speedDown decays it.
                speed = basePosition.x - moveItem.localPosition.x;
                break;
        }
    }

    void SetPage()
    {
        hamAnim.Animation = colHamAnim[0];
        radioButton[pageNum].isTap = true;
        currentPageNum = pageNum;
        question.SetActive(false);
        hamAnim.gameObject.SetActive(true);
        bool isSecretOpen = false;
        // Page 11 is unlocked by secretOpen of 2 or more, whatever the level.
        if(pageNum == 11 && SingleTon<GameManager>.Instance.secretOpen >= 2)
        {
            isSecretOpen = true;
        }
        // Pages at or above level are locked, e.g. at level 3 pages 0 to 2 show and pages from 3
        // on show the question placeholder and hide the SNS group.
        if (SingleTon<GameManager>.Instance.level <= pageNum && !isSecretOpen)
        {
            mainHamData[0].text = "？？？";
            mainHamData[1].text = "？？？";
            hamAnim.gameObject.SetActive(false);
            question.SetActive(true);
            isOpen = false;
            if(snsButtons[0].transform.parent.gameObject.activeSelf)
            {
                snsButtons[0].transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            mainHamData[0].text = SingleTon<GameManager>.Instance.hamName[pageNum];
            string data = SingleTon<GameManager>.Instance.hamData[pageNum];
            // Real newlines become a backslash, then each literal backslash-n pair splits a line.
            // Every piece, the last included, gets a trailing newline, e.g. A\nB becomes A,
            // newline, B, newline.
            data = data.Replace("\n", "\\");
            string[] text = data.Split(new string[] { "\\n" }, StringSplitOptions.None);
            data = string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                data += text[i] + '\n';
            }
            mainHamData[1].text = data;

            hamAnim.Play();
            isOpen = true;

            string animNum = string.Empty;
            // Pages 8, 10 and 11 load their own sets (ch09, ch11, ch12); the others share the
            // "col" set and swap colHamMat's texture, e.g. page 2 loads HamsterImage/ham_ch03_01.
            if (pageNum == 8 || pageNum >= 10)
            {
                animNum = pageNum < 9 ? "0" + (pageNum + 1).ToString() : (pageNum + 1).ToString();
            }
            else
            {
                animNum = "col";
            }
            if (animNum != string.Empty)
            {
                colHamAnim[1] = SsAssetDB.GetAnime("ham_ch" + animNum + "_shippo_ssa");
                colHamAnim[0] = SsAssetDB.GetAnime("ham_ch" + animNum + "_jtbt_ssa");
                if (animNum == "col")
                {
                    animNum = pageNum < 9 ? "0" + (pageNum + 1).ToString() : (pageNum + 1).ToString();
                    colHamMat.mainTexture = Resources.Load<Texture>("HamsterImage/ham_ch" + animNum + "_01");
                }
                hamAnim.Animation = colHamAnim[0];
            }
            // Unlocked pages show the SNS group again.
            if (!snsButtons[0].transform.parent.gameObject.activeSelf)
            {
                snsButtons[0].transform.parent.gameObject.SetActive(true);
            }
        }
        isReset = false;
    }

    void SetPanel()
    {
        // Snaps the panel home, shows the SNS buttons and ends any tap or motion state.
        moveItem.localPosition = basePosition;
        for (int i = 0; i < snsButtons.Length; i++)
        {
            snsButtons[i].gameObject.SetActive(true);
        }
        tapState = TapState.idle;
    }
}
