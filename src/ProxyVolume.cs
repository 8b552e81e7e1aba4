/*
 * Any collider entering this trigger starts the proxy camera with this volume's roots; Begin logs
 * and ignores repeats while it is running.
 */
using UnityEngine;

public class ProxyVolume : MonoBehaviour
{
    [SerializeField, Header("REMEMBER TO SET Layer to trigger")]
    ProxyCamera proxyCamera;
    [SerializeField]
    private Transform dynamicRoot;
    [SerializeField]
    private Transform staticRoot;

    private void OnTriggerEnter(Collider other)
    {
        proxyCamera.Begin(dynamicRoot, staticRoot);
    }
}
