/*
 * Two-state sprite button: other scripts set isTap, and on the next frame Update shows sprite[1]
 * when pressed or sprite[0] when not, playing btn01 on press or btn02 on release.
 */
using UnityEngine;

public class Button : MonoBehaviour {
    public bool isTap;

    public Sprite[] sprite = new Sprite[2];

    private SpriteRenderer myRender;

    private bool currentIsTap;

    void Start() {
        currentIsTap = isTap;

        myRender = GetComponent<SpriteRenderer>();

        int index = isTap ? 1 : 0;
        myRender.sprite = sprite[index];
    }

    void Update() {
        if (currentIsTap != isTap) {
            playButtonSE();

            int index = isTap ? 1 : 0;
            myRender.sprite = sprite[index];

            currentIsTap = isTap;
        }
    }

    /// <summary>
    /// The sound follows the current isTap, so it matches whichever change just happened.
    /// </summary>
    public void playButtonSE() {
        string buttonName = isTap ? "btn01" : "btn02";

        SingleTon<SoundControl>.Instance.PlaySE(buttonName);
    }
}
