// Stand-in for the Unity engine's built-in components: animation, audio, camera, renderers and the
// legacy particles. Art is data only: nothing is drawn; sounds played are printed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationEvent { public float time; public string functionName; }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip() { }
        // Host side: a blank clip with a length.
        public AnimationClip(string name, float length, WrapMode wrapMode) { this.name = name; this.length = length; this.wrapMode = wrapMode; }
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float time, speed = 1f, weight;
        public bool enabled;
        public WrapMode wrapMode;
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip newClip, string newName)
        {
            newClip.name = newName;
            states.Add(new AnimationState { clip = newClip, wrapMode = newClip.wrapMode });
            if (clip == null) clip = newClip;
        }
        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public bool isPlaying { get { return states.Exists(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            AnimationState state = this[name];
            if (state == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            // Every other playing state stops, whatever the mode or layer; Unity's StopSameLayer
            // stops only states on the same layer, and layers are not modeled in this stub.
            foreach (AnimationState s in states) if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
            state.enabled = true;
            state.weight = 1;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// The fade length is ignored and the state plays at once, where Unity blends into it over
        /// that time.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }

        internal override void AfterClone()
        {
            List<AnimationState> copy = new List<AnimationState>();
            foreach (AnimationState s in states) copy.Add(new AnimationState { clip = s.clip, time = s.time, speed = s.speed, enabled = s.enabled, wrapMode = s.wrapMode });
            states = copy;
        }

        // Moves the playing states on, sending the events passed; a clip played once stops at its end.
        internal void Advance(float dt)
        {
            if (!enabled) return;
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled) continue;
                float before = s.time;
                s.time += dt * s.speed;
                foreach (AnimationEvent e in s.clip.events.ToArray())
                    if (before < e.time && e.time <= s.time) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
                if (s.length <= 0) { s.enabled = false; continue; }
                // PingPong wraps like Loop in this stub, where Unity plays the clip forward and
                // back.
                if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) s.time = Mathf.Repeat(s.time, s.length);
                else if (s.wrapMode == WrapMode.ClampForever) s.time = Mathf.Min(s.time, s.length);
                else if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip() { }
        // Host side: a blank clip with a name and a length.
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, mute, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        private bool playing;
        private float endTime;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.time < endTime); } }
        public void Play()
        {
            if (clip == null) return;
            playing = true;
            // The end time ignores pitch, where in Unity a clip at pitch 2 ends after half its
            // length.
            endTime = Time.time + clip.length;
            Heard(clip);
        }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        /// <summary>
        /// volumeScale is ignored in this stub; Unity scales the shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { if (oneShot != null) Heard(oneShot); }
        private void Heard(AudioClip c)
        {
            if (!mute) Host.Print("sound " + name + ": " + c.name);
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 100f, depth;
        public bool orthographic;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (go.activeSelf && !go.destroyed && go.tag == "MainCamera")
                        foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) return c;
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The ray from the camera through a screen point (pixels, origin bottom left).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = 2f * position.x / Screen.width - 1f, y = 2f * position.y / Screen.height - 1f;
            if (orthographic)
                return new Ray(transform.position + transform.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0), transform.forward);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(transform.position, transform.rotation * new Vector3(x * t * aspect, y * t, 1f));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, where Unity returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; color = source.color; shader = source.shader; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        internal bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        private Material[] mats;
        public Material[] materials
        {
            get { return mats ?? (mats = new[] { new Material((Shader)null) }); }
            set { mats = value; }
        }
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        internal override void AfterClone()
        {
            if (mats != null) mats = System.Array.ConvertAll(mats, m => m == null ? null : new Material(m));
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        /// <summary>
        /// Normals come out as zero vectors in this stub; Unity computes them from the triangles.
        /// </summary>
        public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
    }

    public class MeshFilter : Component
    {
        private Mesh sharedMeshData;
        public Mesh mesh { get { return sharedMeshData ?? (sharedMeshData = new Mesh()); } set { sharedMeshData = value; } }
    }

    public struct Particle
    {
        public Vector3 position, velocity;
        public float energy, startEnergy, size, rotation, angularVelocity;
        public Color color;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true, useWorldSpace = true, enabled = true;
        public float minEmission = 50f, maxEmission = 50f, minEnergy = 3f, maxEnergy = 3f, minSize = 0.1f, maxSize = 0.1f;
        public Vector3 worldVelocity, localVelocity, rndVelocity;
        /// <summary>
        /// Particles are only stored: nothing moves them or uses up their energy, unlike Unity's
        /// legacy emitter, which simulates them each frame.
        /// </summary>
        private List<Particle> list = new List<Particle>();

        public Particle[] particles { get { return list.ToArray(); } set { list = new List<Particle>(value); } }
        public int particleCount { get { return list.Count; } }

        public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Vector3 rnd = new Vector3(Random.Range(-rndVelocity.x, rndVelocity.x), Random.Range(-rndVelocity.y, rndVelocity.y), Random.Range(-rndVelocity.z, rndVelocity.z));
                float energy = Random.Range(minEnergy, maxEnergy);
                list.Add(new Particle
                {
                    position = transform.position,
                    velocity = worldVelocity + transform.TransformDirection(localVelocity) + rnd,
                    energy = energy, startEnergy = energy,
                    size = Random.Range(minSize, maxSize), color = Color.white
                });
            }
        }
        public void ClearParticles() { list.Clear(); }
        internal override void AfterClone() { list = new List<Particle>(list); }
    }

    public class ParticleRenderer : Renderer { }
    public class WorldParticleCollider : Component { }
}
