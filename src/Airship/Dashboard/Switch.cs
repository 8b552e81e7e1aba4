using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Airship.Dashboard
{
    /// <summary>
    /// Dashboard toggle flipped by a pointer press, shown through an Animator bool.
    /// </summary>
    public class Switch : MonoBehaviour, IPointerDownHandler
    {
        [field: SerializeField] public bool IsOn { get; private set; }
        [SerializeField] private Animator animator;
        [SerializeField] private string animatorBool = "IsOn";

        public event Action<bool> OnStateChange;

        private void Awake()
        {
            if (animator != null)
            {
                animator.SetBool(animatorBool, IsOn);
            }
        }

        public void OnPointerDown(PointerEventData pointerEventData)
        {
            // Listeners run before the animator is updated, and run even with no animator.
            IsOn = !IsOn;
            OnStateChange?.Invoke(IsOn);
            if (animator != null)
            {
                animator.SetBool(animatorBool, IsOn);
            }
        }
    }
}
