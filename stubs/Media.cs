// Stand-in for the Unity engine's art, sound and animation: Sprite and AudioClip are named blank
// placeholders, renderers hold what they would draw, AudioSource prints each clip that can be
// heard, and Animator keeps its parameters and tells its state machine behaviours of each state
// entered. Nothing is drawn or played; it is not Unity.
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public int sortingLayerID;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        /// <summary>Starts playing its clip when the object is enabled.</summary>
        public bool playOnAwake;
        public bool ignoreListenerVolume;
        [SerializeField]
        private bool m_Mute;
        private bool playing;

        private bool Audible
        {
            get { return !m_Mute && (ignoreListenerVolume || AudioListener.volume > 0); }
        }

        /// <summary>A playing source that falls silent, or is heard again, says so.</summary>
        public bool mute
        {
            get { return m_Mute; }
            set
            {
                bool was = Audible;
                m_Mute = value;
                if (playing && clip != null && was != Audible)
                    Engine.Print(Audible ? "♪ " + clip.name + " plays" : "♪ " + clip.name + " is silenced");
            }
        }

        private void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null && Audible)
                Engine.Print("♪ " + oneShot.name);
        }

        public void Play()
        {
            playing = true;
            if (clip != null && Audible)
                Engine.Print("♪ " + clip.name + " plays");
        }

        public void Pause()
        {
            playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
        {
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;
        /// <summary>The state machine behaviours of its controller, given by the host.</summary>
        public List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();

        public IEnumerable<string> TrueBools
        {
            get { return bools.Where(b => b.Value).Select(b => b.Key); }
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value)
                return;
            bools[name] = value;
            EnterState();
        }

        public void SetTrigger(string name)
        {
            EnterState();
        }

        private void EnterState()
        {
            foreach (var behaviour in Behaviours)
            {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0, new AnimatorControllerPlayable());
            }
        }
    }
}

namespace UnityEngine.Experimental.Director
{
    public class AnimatorControllerPlayable
    {
    }
}
