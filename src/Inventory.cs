/*
 * Holds up to capacity picked-up items and tracks one active item, which the scroll wheel changes
 * and the drop button places in front of the camera. AddItem and DropActiveItem keep activeIndex
 * in step with the list and raise OnActiveItemChange and OnContentsChange. Update limits scrolling
 * to one step per scrollDelay. The camera transform can come from the inspector or from the
 * ScriptEventTransform subscribed in Awake, and it must be set before an item is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{
  [SerializeField]
  private string dropButtonName = "Fire2";

  [SerializeField]
  private string scrollAxisName = "Mouse ScrollWheel";

  [SerializeField]
  private float scrollDelay = 0.25f;

  public Transform cameraTransform;
  private float nextScrollTime;

  [SerializeField]
  private ScriptEventTransform onCameraTransformChange;

  [SerializeField]
  private int capacity = 6;

  private List<Item> items;
  private int activeIndex;

  public Item ActiveItem => activeIndex == INVALID_INDEX ? null : items[activeIndex];
  /// <summary>
  /// AddItem does not check capacity itself.
  /// </summary>
  public bool IsFull => items.Count == capacity;
  public bool IsEmpty => items.Count == 0;
  public bool HasActiveItem =>  activeIndex != INVALID_INDEX;

  public event Action<List<Item>> OnContentsChange;
  public event Action<int> OnActiveItemChange;

  public const int INVALID_INDEX = -1;

  private void Awake() {
    items = new List<Item>();
    activeIndex = INVALID_INDEX;
    onCameraTransformChange.Event += SetCameraTransform;
  } 
  
  private void SetCameraTransform(Transform tf) {
    cameraTransform = tf;
  }


  public void AddItem(Item item) {
    item.OnEnterInventory();
    items.Add(item);

    if (!HasActiveItem) {
      // The first item added to an empty inventory becomes active, and later additions leave the
      // selection alone.
      activeIndex = 0;
      OnActiveItemChange?.Invoke(activeIndex);
    }

    OnContentsChange?.Invoke(items);
  }

  private void Update() {
    // Scrolling needs at least two items.
    if (Time.timeSinceLevelLoad > nextScrollTime && items.Count > 1) {
      float scroll = Input.GetAxis(scrollAxisName);

      if (scroll > 0) {
        // Wraps forward, so with 3 items index 2 becomes (2+1)%3 = 0.
        activeIndex = (activeIndex + 1) % items.Count;
        OnActiveItemChange?.Invoke(activeIndex);
        nextScrollTime = Time.timeSinceLevelLoad + scrollDelay;
      } else if (scroll < 0) {
        // Wraps backward, so index 0 becomes -1 and is reset to Count-1, which is 2 for three
        // items.
        activeIndex -= 1;
        if (activeIndex == -1) {
          activeIndex = items.Count - 1;
        }
        OnActiveItemChange?.Invoke(activeIndex);
        nextScrollTime = Time.timeSinceLevelLoad + scrollDelay;
      }
    }

    if (Input.GetButtonDown(dropButtonName)) {
      DropActiveItem();
    }
  }



  public void DropActiveItem() {
    if (IsEmpty) {
      return;
    }

    Item item = ActiveItem;

    // Places the dropped item one unit ahead of the camera along its forward direction.
    item.transform.position = cameraTransform.position + cameraTransform.forward;
    item.OnExitInventory();
    items.RemoveAt(activeIndex);

    // After any drop, the selection goes to the first remaining item, or to INVALID_INDEX when the
    // list is empty.
    activeIndex = items.Count > 0 ? 0 : INVALID_INDEX;
    OnActiveItemChange?.Invoke(activeIndex);

    OnContentsChange?.Invoke(items);
  }
}
