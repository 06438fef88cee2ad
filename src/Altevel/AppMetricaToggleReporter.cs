/*
 * Reports every value change of the Toggle on this object, with the new on/off state as the event
 * value; the fallback message is TOGGLE_CHANGED plus the object name.
 */
namespace Altevel
{
    public class AppMetricaToggleReporter : AppMetricaEventReporter
    {
        void Awake()
        {
            UnityEngine.UI.Toggle toggle = GetComponent<UnityEngine.UI.Toggle>();
            toggle.onValueChanged.AddListener(ToggleChanged);
        }

        private void ToggleChanged(bool value)
        {
            ReportEvent(value);
        }

        public override string AlternativeMessage { get { return "TOGGLE_CHANGED: " + name; } }
    }
}
