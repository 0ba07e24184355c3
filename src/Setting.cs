/*
 * Settings dialog that adds a Dialog component for hit-testing and closing and matches touched
 * objects to its buttons by name. Its first three buttons toggle sound, open help (type 1, 3
 * pages) or open credits (type 6, 4 pages) in the shared Infomation dialog; any other closes it.
 * It also mirrors GameManager's tap count in a text.
 */
using UnityEngine;

public class Setting : MonoBehaviour {
    public TextMesh hamTapNum;

    public delegate void CloseDialogHandler();

    public event CloseDialogHandler close;

    public Button[] buttons = new Button[4];
    public Sprite[] soundBtnSprite = new Sprite[4];

    private Dialog baseDialog;

    private bool isControl;

    private int buttonIndex;

    private int tapNum;

    void Start() {
        baseDialog = gameObject.AddComponent<Dialog>();

        // buttonIndex equal to buttons.Length means no button is pressed.
        buttonIndex = buttons.Length;

        // Sprites 2 and 3 are used when BGM is not playing, and 0 and 1 when it is.
        bool bgmMuted = !SingleTon<SoundControl>.Instance.IsBGMPlaying();
        int offset = bgmMuted ? 2 : 0;

        buttons[0].sprite[0] = soundBtnSprite[0 + offset];
        buttons[0].sprite[1] = soundBtnSprite[1 + offset];

        tapNum = SingleTon<GameManager>.Instance.tapNum;
        hamTapNum.text = tapNum.ToString();
    }

    void Update() {

        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) {
            TouchDown(Input.touches[0].position);
        }

        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended) {
            TouchUp();
        }

        // The text is rebuilt only when the count changes.
        if (tapNum != SingleTon<GameManager>.Instance.tapNum) {
            tapNum = SingleTon<GameManager>.Instance.tapNum;
            hamTapNum.text = tapNum.ToString();
        }

    }

    private void TouchDown(Vector3 touchPt) {

        RaycastHit2D hit = baseDialog.TouchDown(touchPt);

        if (!hit) {
            return;
        }

        buttonIndex = buttons.Length;
        GameObject obj = hit.transform.gameObject;
        for (int i = 0; i < buttons.Length; i++) {
            if (buttons[i].name == obj.name) {
                buttonIndex = i;
                buttons[buttonIndex].isTap = true;
                break;
            }
        }
    }

    private void TouchUp() {
        if (buttonIndex >= buttons.Length) {
            return;
        }

        buttons[buttonIndex].playButtonSE();

        switch (buttonIndex) {

            case 0:
                // Picks the sprite pair for the state after the toggle, the opposite of what Start
                // would pick now, and passes the same inverted flag to SettingSound.
                bool soundOn = !SingleTon<SoundControl>.Instance.IsBGMPlaying();
                int offset = soundOn ? 0 : 2;
                buttons[0].sprite[0] = soundBtnSprite[0 + offset];
                buttons[0].sprite[1] = soundBtnSprite[1 + offset];

                buttons[0].isTap = !buttons[buttonIndex].isTap;

                SingleTon<SoundControl>.Instance.SettingSound(soundOn);

                break;

            case 1:

                SingleTon<GameManager>.Instance.info.OpenInfomation(1f, 1, false, true, true, 3, true);
                gameObject.SetActive(false);
                break;

            case 2:
                SingleTon<GameManager>.Instance.info.OpenInfomation(1f, 6, false, true, true, 4, true);
                gameObject.SetActive(false);
                break;

            // Any index past 2 closes the dialog and raises close.
            default:
                baseDialog.CloseDialog(gameObject);

                close();
                break;
        }

        buttons[buttonIndex].isTap = false;
        buttonIndex = buttons.Length;
    }

}
