/*
 * On each left mouse press, casts a physics ray from the assigned camera through the cursor
 * position.
 */
using UnityEngine;

public class SeatedInteraction : MonoBehaviour
{
  [SerializeField]
  private new Camera camera;

  void Start()
  {
  }

  void Update()
  {
    if (Input.GetMouseButtonDown(0)) {
      RaycastHit hit;
      Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit);
    }
  }
}
