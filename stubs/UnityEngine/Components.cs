// Stand-in for the Unity engine's built-in components, not the engine itself: camera, canvas,
// line, sound and UI parts hold what the scripts set. An AudioSource stands in for the sound
// device and prints which clip starts or stops, and at what volume.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox, SolidColor }

    public class Camera : Component
    {
        public CameraClearFlags clearFlags;
        public Color backgroundColor;
    }

    public class Canvas : Component { }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public Vector3 GetPosition(int index) => positions[index];

        public void SetPositions(Vector3[] newPositions) => Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play() => Console.WriteLine("Sound " + clip.name + " starts at volume " + volume);

        public void Stop() => Console.WriteLine("Sound " + clip.name + " stops at volume " + volume);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
        public Color color = new Color(1f, 1f, 1f, 1f);

        public RectTransform rectTransform => (RectTransform)transform;
    }
}
