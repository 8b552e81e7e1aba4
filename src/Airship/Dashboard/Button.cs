/*
 * Clickable dashboard button: a pointer press raises OnPress and, if an Animator is assigned,
 * fires the named trigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Airship.Dashboard
{
    public class Button : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private Animator animator;
        [SerializeField] private string animatorTrigger;

        public event System.Action OnPress;

        public void OnPointerDown(PointerEventData pointerEventData)
        {
            OnPress?.Invoke();
            if(animator != null)
            {
                animator.SetTrigger(animatorTrigger);
            }
        }
    }
}
