// Plain stand-in for Unity's renderers, sprites, animator and camera: they hold values, nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        // Settable by the host (Unity computes it from the cameras).
        public bool isVisible = true;
    }

    public class Sprite : Object
    {
        public Bounds bounds;
        // Host API: a blank sprite of a size in world units.
        public static Sprite OfSize(float width, float height)
        {
            return new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 0.6f;
    }

    public class LineRenderer : Renderer
    {
        // Host-readable: the line's points.
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { positions = new Vector3[count]; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public int GetInteger(string name) { return ints.ContainsKey(name) ? ints[name] : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.all.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        // An orthographic camera looking along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, 0);
            return new Ray(p, Vector3.forward);
        }
    }
}
