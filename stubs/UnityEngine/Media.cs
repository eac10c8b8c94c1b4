// A stand-in for the Unity engine's rendering, sound and animation: each keeps its state and draws or plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public Material material;
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[0];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void PlayOneShot(AudioClip shot)
        {
            // This stub stores the shot as clip and sets isPlaying until Stop is called; Unity's
            // PlayOneShot leaves clip unchanged.
            clip = shot;
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Component
    {
        public Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;
        /// <summary>
        /// Length is always 1 here, unlike Unity, which reports the current state's length.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = 1 };
    }

    public enum ParticleSystemShapeType { Cone }

    public class ParticleSystem : Component
    {
        public float startSize;
        public ShapeModule shape = new ShapeModule();

        public class ShapeModule
        {
            public ParticleSystemShapeType shapeType;
        }
    }
}
