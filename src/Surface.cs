/*
 * Start and Update have empty bodies, so this component adds no behaviour.
 */
using UnityEngine;

public class Surface : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
