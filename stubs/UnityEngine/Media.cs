// Stand-in for Unity's rendering, animation and audio leaf types (Renderer, SpriteRenderer, Sprite, Animator,
// AnimationCurve, AudioSource, AudioClip, ParticleSystem, Texture2D, WWW), not the real thing:
// they hold the values set; nothing is drawn, animated or heard. WWW reads a local file.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Blank placeholder art: a name and nothing else.
    public class Sprite : Object
    {
        // Host: a blank sprite with this name.
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }

    public class AudioClip : Object
    {
        // Host: a blank clip with this name.
        public static AudioClip Create(string name)
        {
            return new AudioClip { name = name };
        }
    }

    public class Animator : Behaviour
    {
        // The names of the bool parameters set to true.
        private List<string> trueBools = new List<string>();

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value)
            {
                trueBools.Add(name);
            }
        }

        public bool GetBool(string name)
        {
            return trueBools.Contains(name);
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // Linear through its keys; without keys (as the game leaves it to the inspector) it runs from (0,0) to (1,1).
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe(0f, 0f), new Keyframe(1f, 1f))
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        // Plays from the start, as with Unity's default playOnAwake.
        public bool isPlaying { get; private set; } = true;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    // A picture of the given size; with nothing drawn, reading the screen into it leaves it blank.
    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    // Loads a local file at once: url is a plain path or a "file://" path.
    public class WWW : CustomYieldInstruction
    {
        public string url;
        public string text = "";
        public string error;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (File.Exists(path))
            {
                text = File.ReadAllText(path);
            }
            else
            {
                error = "Couldn't open file " + path;
            }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }
    }
}
