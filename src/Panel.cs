/*
 * Popup that grows and rises for half a second after it is activated, holds for half a second,
 * then fades its background and child item. Once faded it deactivates itself and restores color,
 * scale and start position for the next showing.
 */
using UnityEngine;

public class Panel : MonoBehaviour {
    public bool fadeIn;
    public bool fadeOut;


    private Transform bgTrans;
    private Transform itemTrans;
    private SpriteRenderer bgRenderer;
    private SpriteRenderer itemRender;

    private float time;

    private Vector3 startPos;

    void Awake() {
        bgTrans = transform;

        startPos = bgTrans.position;

        bgRenderer = gameObject.SafeGetComponent<SpriteRenderer>();

        itemTrans = bgTrans.GetChild(0);
        itemTrans.parent = bgTrans;
        itemRender = itemTrans.gameObject.SafeGetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start() {
        // Hides itself on its first start and arms fadeIn for the next activation.
        gameObject.SetActive(false);

        fadeIn = true;
        fadeOut = false;

        time = 0;
    }

    // Update is called once per frame
    void Update() {
        time += Time.deltaTime;

        if (fadeIn) {
            // Scale is 1 plus elapsed time, and the rise grows each frame with time times 10.
            bgTrans.localScale = Vector3.one * (1f + time);
            bgTrans.position += Vector3.up * time * 10f;

            if (time > 0.5f) {
                fadeIn = false;
                time = 0;
            }
        }

        if (fadeOut) {

            Color color = bgRenderer.color;
            // Alpha drops by elapsed seconds, so it goes from 1 to below 0.1 in about 0.9 seconds.
            color.a -= Time.deltaTime;
            bgRenderer.color = color;

            color = itemRender.color;
            color.a -= Time.deltaTime;
            itemRender.color = color;

            if (itemRender.color.a < 0.1f) {
                gameObject.SetActive(false);
                time = 0;
                fadeOut = false;
                fadeIn = true;

                Color white = Color.white;
                white.a = 1;
                bgRenderer.color = white;
                itemRender.color = white;

                bgTrans.localScale = Vector3.one;
                bgTrans.position = startPos;

            }

        }

        // time was reset when fade-in ended, so fade-out starts half a second later.
        if (!fadeIn && !fadeOut && time > 0.5) {
            fadeOut = true;
        }

    }

    public void SetNumber(Sprite sprite) {
        itemRender.sprite = sprite;
    }

    public void SetBackGround(Sprite sprite) {
        bgRenderer.sprite = sprite;
    }
}
