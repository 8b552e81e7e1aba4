using System;
using UnityEngine;

namespace Airship.Dashboard
{
    /// <summary>
    /// A dashboard control with a value in 0..1; subclasses set it and listeners hear each change.
    /// </summary>
    public class NormalizedInput : MonoBehaviour
    {
        [SerializeField] protected ControlDashboard dashboard;
        [SerializeField] private float normalizedValue;

        public float NormalizedValue
        {
            get => normalizedValue;
            protected set
            {
                normalizedValue = value;
                OnChange?.Invoke(value);
            }
        }

        public event Action<float> OnChange;
    }
}
