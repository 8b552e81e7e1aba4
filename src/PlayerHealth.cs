/*
 * Empty component whose Start and Update callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
  void Start()
  {
  }

  void Update()
  {
  }
}
