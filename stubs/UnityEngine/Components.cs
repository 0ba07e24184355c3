/*
 * Stand-in for the Unity engine's built-in components, with no rendering or sound: cameras map
 * between screen and world for orthographic views, renderers, texts and audio keep their state
 * only, and Physics2D.Raycast hits the nearest active BoxCollider2D that a segment crosses.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The viewport, in parts of the screen.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.Live.Where(go => go.activeInHierarchy && go.tag == "MainCamera").Select(go => go.camera).FirstOrDefault(c => c != null);

        float PixelWidth => rect.width * Screen.width;
        float PixelHeight => rect.height * Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = (p.x - rect.x * Screen.width) / PixelWidth * 2 - 1;
            float ny = (p.y - rect.y * Screen.height) / PixelHeight * 2 - 1;
            Vector3 c = transform.position;
            return new Vector3(c.x + nx * orthographicSize * PixelWidth / PixelHeight, c.y + ny * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float nx = (p.x - c.x) / (orthographicSize * PixelWidth / PixelHeight);
            float ny = (p.y - c.y) / orthographicSize;
            return new Vector3(rect.x * Screen.width + (nx + 1) / 2 * PixelWidth, rect.y * Screen.height + (ny + 1) / 2 * PixelHeight, p.z - c.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public float lineSpacing = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void Pause() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The active collider on a layer in layerMask whose world rectangle the segment from origin
        /// crosses; where several do, the one nearest the camera (lowest z).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            BoxCollider2D best = null;
            foreach (GameObject go in Engine.Live.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0))
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box == null || !Crosses(box, origin, direction, distance)) continue;
                if (best == null || go.transform.position.z < best.transform.position.z) best = box;
            }
            return new RaycastHit2D { transform = best?.transform };
        }

        static bool Crosses(BoxCollider2D box, Vector2 origin, Vector2 direction, float distance)
        {
            Vector3 centre = box.transform.position, scale = box.transform.lossyScale;
            float halfW = Math.Abs(box.size.x * scale.x) / 2, halfH = Math.Abs(box.size.y * scale.y) / 2;
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float t0 = 0, t1 = distance;
            return Slab(origin.x - centre.x, direction.x / length, halfW, ref t0, ref t1)
                && Slab(origin.y - centre.y, direction.y / length, halfH, ref t0, ref t1);
        }

        /// <summary>Narrows [t0, t1] to where the ray is within half of the centre on one axis.</summary>
        static bool Slab(float start, float step, float half, ref float t0, ref float t1)
        {
            if (step == 0) return Math.Abs(start) <= half;
            float a = (-half - start) / step, b = (half - start) / step;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }
    }
}
