// Stand-in for the Unity engine (not Unity): assets and the built-in components the game uses.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Texture : Object { }

    /// <summary>A picture's name; the stand-in reads no pixels.</summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class AudioClip : Object { }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        [NonSerialized] Material instance;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material
        {
            get { if (instance == null) instance = new Material { name = owner.name + " (Instance)" }; return instance; }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        bool enabledFlag = true;
        bool trigger;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get { return trigger; } set { trigger = value; } }
    }

    public class BoxCollider : Collider
    {
        Vector3 boxSize = Vector3.one;
        Vector3 boxCenter = Vector3.zero;

        public Vector3 size { get { return boxSize; } set { boxSize = value; } }
        public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
    }

    public sealed class AudioListener : Behaviour { }

    /// <summary>Plays nothing: it keeps its state and tells the driver which clip started.</summary>
    public sealed class AudioSource : Behaviour
    {
        AudioClip clipValue;
        float volumeValue = 1f;
        bool loopValue;
        [NonSerialized] bool playing;

        public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public bool loop { get { return loopValue; } set { loopValue = value; } }
        /// <summary>
        /// This stays true until Stop, since nothing plays; in Unity, isPlaying turns false once a
        /// clip that doesn't loop reaches its end.
        /// </summary>
        public bool isPlaying { get { return playing; } }

        public void Play() { Play(0ul); }

        /// <summary>
        /// The delay is ignored and the clip counts as started at once; Unity's Play(ulong) holds
        /// it back by that many samples.
        /// </summary>
        public void Play(ulong delay)
        {
            playing = clipValue != null;
            Engine.Played(clipValue);
        }

        public void Stop() { playing = false; }
    }
}
