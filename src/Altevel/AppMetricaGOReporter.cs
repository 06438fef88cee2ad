/*
 * Reports an analytics event when this object is enabled and again when it is disabled, each gated
 * by its own inspector flag. The fallback message is STATE_CHANGED plus the object name, and
 * subclasses can override EnableReport or DisableReport to send something else.
 */
namespace Altevel
{
    public class AppMetricaGOReporter : AppMetricaEventReporter
    {
        public bool ReportEnable = true;
        public bool ReportDisable = true;

        public override string AlternativeMessage { get { return "STATE_CHANGED: " + name; } }

        protected virtual void EnableReport()
        {
            ReportEvent();
        }

        public void OnEnable()
        {
            if (ReportEnable)
            {
                EnableReport();
            }
        }

        protected virtual void DisableReport()
        {
            ReportEvent();
        }

        public void OnDisable()
        {
            if (ReportDisable)
            {
                DisableReport();
            }
        }
    }
}
