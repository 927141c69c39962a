// Stand-in for the Unity engine (not the engine): renderers, camera, colliders, audio, animator,
// sprites and textures keep their values; nothing is drawn or played. PNG work is BigGustave's.
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    /// <summary>Orthographic over Screen.width x Screen.height; its rotation is ignored.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
            transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel,
            transform.position.z + p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) / UnitsPerPixel + Screen.width / 2f,
            (p.y - transform.position.y) / UnitsPerPixel + Screen.height / 2f,
            p.z - transform.position.z);
    }

    public class Collider : Component { }

    /// <summary>The one 3D collider kind: a sphere around the object's position.</summary>
    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class Collider2D : Behaviour { }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class AudioSource : Behaviour
    {
        public bool mute { get; set; }
    }

    /// <summary>Keeps bool and trigger parameters; GetBool reads a trigger too, as in Unity.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture };
    }

    public enum TextureFormat { ARGB32 = 5 }

    /// <summary>Pixels kept as BGRA bytes; PNG encoding and decoding are BigGustave's.</summary>
    public sealed class Texture2D : Object
    {
        byte[] bgra;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            bgra = new byte[width * height * 4];
        }

        public byte[] EncodeToPNG() => PngBuilder.FromBgra32Pixels(bgra, width, height, true).Save();

        public bool LoadImage(byte[] data)
        {
            Png png = Png.Open(data);
            width = png.Width;
            height = png.Height;
            bgra = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    int i = (y * width + x) * 4;
                    bgra[i] = p.B; bgra[i + 1] = p.G; bgra[i + 2] = p.R; bgra[i + 3] = p.A;
                }
            return true;
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public sealed class Tilemap : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}

namespace UnityEngine.AI
{
    /// <summary>No navmesh: the agent walks straight to its destination at 3.5 units a second.</summary>
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination == null) return;
            Vector3 to = destination.Value + -transform.position;
            float step = 3.5f * Time.deltaTime;
            transform.position = to.magnitude <= step ? destination.Value : transform.position + to.Scaled(step / to.magnitude);
        }
    }
}
