/*
 * Pulses lens flares along brightnessCurve while a charged battery sits in the slot. Awake
 * disables the component until OnBatteryInserted sees Energy above zero. Removing the battery
 * disables it again and zeroes every flare.
 */
using UnityEngine;

public class NavigationLight : MonoBehaviour
{
  [SerializeField]
  private ItemSlot slot;
  [SerializeField]
  private LensFlare[] flares;
  [SerializeField]
  private AnimationCurve brightnessCurve;
  [SerializeField]
  private float animationDuration = 1;

  float rate;
  float progress;

  private void Awake() {
    rate = 1/animationDuration;
    // A random start phase puts each light at a different point in its pulse.
    progress = Random.value;

    if (slot != null) {
      slot.OnItemInserted += OnBatteryInserted;
      slot.OnItemRemoved += OnBatteryRemoved;
      // Without a slot, the light stays enabled and pulses continuously.
      enabled = false;
    } else {
      Debug.Log("Navigation Light has no battery slot assigned");
    }
  }

  private void OnBatteryInserted(Item item)
  {
    if ((item as Battery).Energy > 0) {
      progress = 0;
      enabled = true;
    }
  }

  private void OnBatteryRemoved(Item item)
  {
    enabled = false;
    for (int i = 0; i < flares.Length; i++) {
      flares[i].brightness = 0;
    }
  }

  private void Update()
  {
    // Progress loops from 0 to 1 once per animationDuration, so a duration of 2 gives a rate of
    // 0.5 per second.
    progress = Mathf.Repeat(progress + rate * Time.deltaTime, 1);

    for (int i = 0; i < flares.Length; i++) {
      flares[i].brightness = brightnessCurve.Evaluate(progress);
    }
  }
}
