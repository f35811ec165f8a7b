// Stand-in for Unity's audio, renderers, UI, TextMesh Pro, event system, scenes, input, screen and
// application (UnityEngine, UnityEngine.UI, TMPro, UnityEngine.EventSystems, UnityEngine.SceneManagement).
// Nothing is drawn and nothing is heard: the values are kept so the start can show them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool ignoreListenerVolume;
        /// <summary>The last clip played, kept because nothing is heard.</summary>
        public AudioClip lastPlayed;
        public void Play() { if (enabled) lastPlayed = clip; }
        public void PlayOneShot(AudioClip oneShot) { if (enabled) lastPlayed = oneShot; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        public Vector2 mainTextureOffset;
        public Color color { get => colors["_Color"]; set => colors["_Color"] = value; }
        internal Material Copy()
        {
            var copy = new Material { name = name, mainTextureOffset = mainTextureOffset };
            foreach (var pair in colors) copy.colors[pair.Key] = pair.Value;
            return copy;
        }
    }

    public class Renderer : Component
    {
        Material shared = new Material(), own;
        /// <summary>As in Unity, the first read makes this renderer's own copy of the material.</summary>
        public Material material => own ??= shared.Copy();
        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.own = null;
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 1;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public static class Input
    {
        /// <summary>The pointer, set by the start.</summary>
        public static bool held;
        public static Vector3 mousePosition;
        public static bool GetMouseButton(int button) => button == 0 && held;
    }

    public static class Screen
    {
        public static float dpi = 160;
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>Where ES2 saves.</summary>
        public static string persistentDataPath = Path.GetFullPath("save");
        public static void OpenURL(string url) => Console.WriteLine("[browser] open " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Console.WriteLine("[scene] load scene " + sceneBuildIndex + " (scenes are not written)");
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = Color.white;
        public Sprite sprite;
        /// <summary>Clamped to 0-1, as in Unity.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp(value, 0, 1); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
