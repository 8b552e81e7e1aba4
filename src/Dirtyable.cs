using UnityEngine;

/// <summary>
/// Gathers dirt over time from clean (0) to fully dirty (1), and stays fully dirty.
/// </summary>
public class Dirtyable : MonoBehaviour
{
    [SerializeField] private float secondsToFullyDirty = 600;

    public float DirtinessNormalized { get; private set; }

    private void Update()
    {
        DirtinessNormalized = Mathf.Min(DirtinessNormalized + Time.deltaTime / secondsToFullyDirty, 1);
    }
}
