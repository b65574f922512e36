// Stand-in for Unity's 2D physics, Camera, audio and immediate-mode GUI: plain holders, no simulation, sound or drawing
// (a frame's GUI labels are kept as text).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public void AddForce(Vector2 force) => velocity += force;
    }

    public class Collider2D : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        // No sound here: an audible one-shot is logged instead.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && !mute && isActiveAndEnabled) Debug.Log("Sound " + clip.name);
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> s_Labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => s_Labels.Add(text);
    }
}
