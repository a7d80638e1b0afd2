// Stand-in for Unity's camera, rendering, particle, animation, audio and video components: they
// keep the state the game sets and reads; nothing is drawn or heard. Only the members the game,
// the stubs and the example call.
namespace UnityEngine
{
    public enum RenderingPath
    {
        UsePlayerSettings,
        VertexLit,
        Forward,
        DeferredLighting,
        DeferredShading
    }

    public class Camera : Behaviour
    {
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.LiveObjects())
                    if (g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled)
                        return c;
                return null;
            }
        }
    }

    public class FlareLayer : Behaviour
    {
    }

    public class Material : Object
    {
        System.Collections.Generic.Dictionary<string, Vector2> offsets = new System.Collections.Generic.Dictionary<string, Vector2>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            offsets = new System.Collections.Generic.Dictionary<string, Vector2>(source.offsets);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        float duration = 5;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public MainModule main => new MainModule(this);

        /// <summary>A handle that writes through to its particle system, as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.duration; set => system.duration = value; }
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>Keeps the name of the clip playing.</summary>
    public class Animation : Behaviour
    {
        public string playing = "";

        public void Play(string animation) => playing = animation;
        public void CrossFade(string animation) => playing = animation;
        public void CrossFadeQueued(string animation) => playing = animation;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public float volume = 1;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }

    /// <summary>Its time advances in real time while it plays, up to the clip's end.</summary>
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool isLooping;
        public bool isPlaying;
        public double time;

        public void Play() => isPlaying = true;

        void Update()
        {
            if (!isPlaying)
                return;
            time += Time.unscaledDeltaTime;
            if (clip && time >= clip.length)
            {
                isPlaying = isLooping;
                time = isLooping ? 0 : clip.length;
            }
        }
    }
}
