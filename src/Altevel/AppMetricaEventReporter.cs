/*
 * Base for the analytics reporters: each subclass supplies AlternativeMessage. Both ReportEvent
 * overloads send Message, or that fallback when Message is null or empty, to AppMetrica, and the
 * valued overload wraps its value in a table under the key VALUE.
 */
using System.Collections;
using UnityEngine;

namespace Altevel
{
    public abstract class AppMetricaEventReporter : MonoBehaviour
    {
        public string Message;

        protected void ReportEvent(object value)
        {
            Hashtable table = new Hashtable(){{"VALUE", value}};
            string message = string.IsNullOrEmpty(Message) ? AlternativeMessage : Message;
            AppMetrica.Instance.ReportEvent(message, table);
        }

        protected void ReportEvent()
        {
            string message = string.IsNullOrEmpty(Message) ? AlternativeMessage : Message;
            AppMetrica.Instance.ReportEvent(message);
        }

        public abstract string AlternativeMessage { get; }
    }
}
