/*
 * Reports an analytics event on every click of the Button on this object, using the object's name
 * when Message is left empty.
 */
using UnityEngine;

namespace Altevel
{
    public class AppMetricaButtonReporter: AppMetricaEventReporter
    {
        void Awake()
        {
            UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();
            button.onClick.AddListener(ButtonClick);
        }

        public override string AlternativeMessage { get { return "BUTTON_CLICK: " + name; } }

        protected virtual void ButtonClick()
        {
            ReportEvent();
        }
    }
}
