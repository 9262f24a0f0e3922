// Stand-in for the Unity engine's built-in parts: renderers and materials, texts, Animator,
// AudioSource, 2D box colliders, ParticleSystem, immediate-mode GUI and the Android Java bridge.
// Nothing is drawn or heard; each part keeps the state the game sets so it can be read back.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        Material instance;

        /// <summary>
        /// The first read gives this renderer its own copy of the shared material.
        /// </summary>
        public Material material
        {
            get
            {
                if (ReferenceEquals(instance, null))
                {
                    instance = new Material(sharedMaterial);
                    sharedMaterial = instance;
                }
                return instance;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Material material = new Material();
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The last trigger set, for the host to read.
        /// </summary>
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying;

        /// <summary>
        /// How often the sound was started, for the host to read.
        /// </summary>
        public int timesPlayed;

        public void Play()
        {
            isPlaying = true;
            timesPlayed++;
        }

        public void PlayDelayed(float delay)
        {
            Play();
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 center;
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5f;
        public bool isPlaying = true;

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Immediate-mode controls. A control answers as clicked during the frame in which the host
    /// clicks the control with that label.
    /// </summary>
    public static class GUI
    {
        internal static string clickedLabel;

        public static bool enabled = true;

        public static bool Toggle(Rect position, bool value, string text)
        {
            return Clicked(text) ? !value : value;
        }

        public static bool Button(Rect position, string text)
        {
            return Clicked(text);
        }

        static bool Clicked(string text)
        {
            if (enabled && clickedLabel == text)
            {
                clickedLabel = null;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A Java class reached by name. Here the class is the C# class in the stand-ins whose full
    /// name is the Java class name, and a static call runs its static method of that name.
    /// </summary>
    public class AndroidJavaClass
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null)
            {
                Debug.LogError("AndroidJavaClass: no class " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Invoke(methodName, args);
        }

        object Invoke(string methodName, object[] args)
        {
            MethodInfo method = type == null ? null : type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
            if (method == null)
            {
                Debug.LogError("AndroidJavaClass: no static method " + methodName);
                return null;
            }
            return method.Invoke(null, args);
        }
    }
}
