/*
 * Stand-in for the SpriteStudio animation plug-in: the asset database hands out animations by name
 * and SsSprite keeps the state a player would have (animation, playing, speed, frame, flip) without
 * drawing anything.
 */
using UnityEngine;

public class SsAnimation : Object
{
    /// <summary>The last frame of the animation; the stand-in's animations all have this length.</summary>
    public int EndFrame = 30;
}

public class SsAssetDatabase : Object
{
    public SsAnimation GetAnime(string name) => new SsAnimation { name = name };
}

public class SsSprite : MonoBehaviour
{
    bool playing;

    public SsAnimation Animation;
    public float Speed = 1f;
    public float AnimFrame;
    public bool vFlip;

    public void Play() => playing = true;

    public void Pause() => playing = false;

    public bool IsPlaying() => playing;
}
