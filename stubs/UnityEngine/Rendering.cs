// Stand-in for the Unity engine (UnityEngine), not a renderer: orthographic cameras, the screen,
// sprites and 2D colliders as numbers, with only the members that the game's scripts call.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>
    /// Orthographic only: the view is 2 * orthographicSize high and aspect times that wide, centred
    /// on the camera, and fills the part rect of the screen.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                GameObject o = GameObject.AllObjects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy);
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        public float aspect
        {
            get { return Screen.width * rect.width / (Screen.height * rect.height); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(Screen.width * (rect.x + rect.width * (position.x - c.x + w) / (2 * w)),
                               Screen.height * (rect.y + rect.height * (position.y - c.y + h) / (2 * h)), position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x - w + 2 * w * (position.x / Screen.width - rect.x) / rect.width,
                               c.y - h + 2 * h * (position.y / Screen.height - rect.y) / rect.height, c.z + position.z);
        }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// 100 pixels make one world unit; the pivot is the centre, as the scripts ask.
    /// </summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public Bounds bounds
        {
            get { return new Bounds { size = new Vector3(rect.width / 100f, rect.height / 100f, 0) }; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        public Bounds bounds
        {
            get { return new Bounds { size = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale) }; }
        }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        // Sized to the object's sprite when it is added, as the engine does.
        internal override void OnAdded()
        {
            SpriteRenderer r = GetComponent<SpriteRenderer>();
            if (r != null && r.sprite != null)
            {
                size = r.sprite.bounds.size;
            }
        }

        internal bool Contains(Vector2 p)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            return Math.Abs(p.x - c.x) <= size.x * s.x / 2 && Math.Abs(p.y - c.y) <= size.y * s.y / 2;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return GameObject.AllObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components)
                .OfType<BoxCollider2D>().FirstOrDefault(c => c.Contains(point));
        }
    }
}
