/*
 * Turns both Unity's collider mouse callbacks and EventSystem pointer down/up events into the
 * inspector-assigned OnGrab and OnRelease UnityEvents. Either input path grabs and releases the
 * same way.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Airship.Dashboard
{
    public class Handle : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private UnityEvent OnGrab;
        [SerializeField] private UnityEvent OnRelease;

        [SuppressMessage("Methods", "UnityEngineMethodsCorrectness")]
        private void OnMouseDown()
        {
            OnGrab?.Invoke();
        }

        [SuppressMessage("Methods", "UnityEngineMethodsCorrectness")]
        private void OnMouseUp()
        {
            OnRelease?.Invoke();
        }

        public void OnPointerDown(PointerEventData pointerEventData)
        {
            // The pointer handlers reuse the mouse callbacks so both paths share one
            // implementation.
            OnMouseDown();
        }

        public void OnPointerUp(PointerEventData pointerEventData)
        {
            OnMouseUp();
        }
    }
}
