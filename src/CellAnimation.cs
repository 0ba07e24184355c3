/*
 * Loops a SpriteRenderer through sprite, moving one frame each time more than 0.8 seconds have
 * built up and wrapping to index 0 after the last.
 */
using UnityEngine;

public class CellAnimation : MonoBehaviour {

    public Sprite[] sprite = new Sprite[6];
    public float replacedTime;

    private SpriteRenderer spriteRenderer;

    private float time;
    private int index;

    void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        time = 0;
    }

    void Update() {
        time += Time.deltaTime;
        if (time > 0.8f) {
            index++;

            if (index >= sprite.Length) {
                index = 0;
            }

            spriteRenderer.sprite = sprite[index];
            time = 0;
        }
    }

}
