// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): the components hold
// what they would show; a tap reaches a Button or Toggle only while it is active and interactable.
// Written from the game's calls; it is not Unity.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners are added at run time, so a copy of the event has none.</summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        [SerializeField]
        private float m_FillAmount = 1;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>The host's tap: onClick runs only while active and interactable.</summary>
        public bool Tap()
        {
            if (!isActiveAndEnabled || !interactable)
                return false;
            Engine.Dispatch(onClick.Invoke);
            return true;
        }
    }

    public class Toggle : MonoBehaviour
    {
        public bool interactable = true;
        [SerializeField]
        private bool m_IsOn = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_IsOn = value;
        }

        public bool Tap()
        {
            if (!isActiveAndEnabled || !interactable)
                return false;
            Engine.Dispatch(() => isOn = !isOn);
            return true;
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }
}
