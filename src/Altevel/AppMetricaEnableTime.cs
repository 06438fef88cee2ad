/*
 * Measures how long this object stays enabled, by wall-clock DateTime.Now, and on disable reports
 * the elapsed seconds under Tag.
 */
using System;
using UnityEngine;

namespace Altevel
{
    public class AppMetricaEnableTime : MonoBehaviour
    {
        public string Tag;
        private DateTime time;

        private void OnEnable()
        {
            time = DateTime.Now;
        }

        void OnDisable()
        {
            Singleton<PizzaAppMetrica>.Instance.ReportEvent(Tag, (DateTime.Now - time).TotalSeconds);
        }
    }
}
