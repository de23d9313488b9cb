// Stand-in for the Unity engine (UnityEngine): the engine's own components. The speaker prints a
// line for each sound; the animator picks its state from the placeholder's conditions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float _startedAt;
        private bool _playing;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return _playing && clip != null && (loop || Time.time - _startedAt < clip.length); }
        }

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _startedAt = Time.time;
            Console.WriteLine("[sound] play " + clip.name + (loop ? " (loop)" : string.Empty));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Console.WriteLine("[sound] one-shot " + oneShot.name);
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("[sound] stop " + clip.name);
            _playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime, float length)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; private set; }

        public float length { get; private set; }

        public bool IsName(string name) { return _name == name; }
    }

    // States are written "state:parameter=value[:seconds]"; a bare parameter means true or 1.
    public class Animator : Behaviour
    {
        private List<string[]> _states = new List<string[]>();
        private Dictionary<string, int> _parameters = new Dictionary<string, int>();
        private string _current;
        private float _enteredAt;

        internal override void Configure(string[] args)
        {
            _states = args.Select(a => a.Split(':')).ToList();
        }

        internal override Component CloneFor(GameObject owner)
        {
            Animator clone = (Animator)base.CloneFor(owner);
            clone._parameters = new Dictionary<string, int>(_parameters);
            return clone;
        }

        public void SetBool(string name, bool value) { Set(name, value ? 1 : 0); }

        public void SetInteger(string name, int value) { Set(name, value); }

        public int GetInteger(string name) { return _parameters.TryGetValue(name, out int v) ? v : 0; }

        private void Set(string name, int value)
        {
            // The state is chosen again as soon as a parameter is set: it becomes the first listed
            // state whose condition holds. Unity's animator changes state only during its own
            // update, through transitions.
            _parameters[name] = value;
            Evaluate();
        }

        private void Evaluate()
        {
            string[] state = _states.FirstOrDefault(s => s.Length > 1 && Holds(s[1]));
            string name = state == null ? null : state[0];
            if (name != _current)
            {
                _current = name;
                _enteredAt = Time.time;
            }
        }

        private bool Holds(string condition)
        {
            string[] parts = condition.Split('=');
            int value = GetInteger(parts[0]);
            return parts.Length == 1 ? value != 0 : value == int.Parse(parts[1]);
        }

        /// <summary>
        /// layerIndex is ignored here, while Unity returns the state of the layer it names.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Evaluate();
            string[] state = _states.FirstOrDefault(s => s[0] == _current);
            float length = state != null && state.Length > 2 ? float.Parse(state[2], CultureInfo.InvariantCulture) : 1f;
            return new AnimatorStateInfo(_current, (Time.time - _enteredAt) / length, length);
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }

        public int layer { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> _states = new List<AnimationState>();

        internal override void Configure(string[] args)
        {
            _states = args.Select(a => new AnimationState { clip = new AnimationClip { name = a } }).ToList();
        }

        internal override Component CloneFor(GameObject owner)
        {
            Animation clone = (Animation)base.CloneFor(owner);
            clone._states = _states.Select(s => new AnimationState { clip = s.clip, layer = s.layer }).ToList();
            return clone;
        }

        /// <summary>
        /// This only reports whether a state with that clip name exists and starts nothing. Unity's
        /// Play also starts the animation.
        /// </summary>
        public bool Play(string animation)
        {
            return _states.Any(s => s.clip.name == animation);
        }

        public IEnumerator GetEnumerator()
        {
            return _states.GetEnumerator();
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        private Material _material;

        public Material material
        {
            // A new empty material is made on first read. Unity instead returns an instance copied
            // from the renderer's shared material.
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }
    }

    // Its sprite is named after the placeholder prefab that carries it.
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        internal override void Configure(string[] args)
        {
            sprite = new Sprite { name = args.Length > 0 ? args[0] : gameObject.transform.parent == null ? gameObject.name : "sprite" };
        }
    }

    public class Projector : Behaviour
    {
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }

        public bool isFrontFacing { get; internal set; }
    }

    // No camera device exists on this machine.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }

        public string deviceName { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
