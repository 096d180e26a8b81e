// Stand-in for the Unity engine (UnityEngine): Camera, Renderer, Material, textures, sprites,
// Animator, ParticleSystem and Terrain. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The point on the centre ray at depth position.z in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Ignores position.x and position.y, unlike Unity, which maps the screen point through
            // the camera's view; fieldOfView is never used.
            return transform.position + transform.forward * position.z;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float v;
            return floats.TryGetValue(propertyName, out v) ? v : 0f;
        }
    }

    public class Renderer : Component
    {
        [System.NonSerialized]
        Material own;

        // Each renderer has its own material, made on first use.
        public Material material
        {
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }
    }

    public class Sprite : Object
    {
        Vector2[] uvs = new Vector2[4];

        public Sprite()
        {
        }

        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        /// <summary>
        /// withChildren is ignored and only this system is marked playing, unlike Unity, which can
        /// also play child systems.
        /// </summary>
        public void Play(bool withChildren)
        {
            isPlaying = true;
        }
    }

    public class Terrain : Behaviour
    {
        public Terrain left;
        public Terrain top;
        public Terrain right;
        public Terrain bottom;

        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }
}
