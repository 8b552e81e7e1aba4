/*
 * From Awake on, spawns a randomly picked prefab at a point on a flat disc around this object,
 * waiting a random delay within spawnDelayRange between spawns.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class SpawnerZone : MonoBehaviour
{
    [SerializeField]
    private GameObject[] prefabs;
    [SerializeField]
    private float spawnZoneRadius = 10;
    [SerializeField]
    private Vector2 spawnDelayRange = new Vector2(2, 4);
    
    private void Awake()
    {
        StartCoroutine(Spawning());
    }

    IEnumerator Spawning()
    {
        while (enabled)
        {
            Instantiate(prefabs.GetRandomNoRepeat(), RandomPointInZone(), Quaternion.identity);
            yield return new WaitForSeconds(Random.Range(spawnDelayRange.x, spawnDelayRange.y));
        }
    }

    Vector3 RandomPointInZone()
    {
        var point = Random.insideUnitSphere;
        point.y = 0;
        // This gives a flat unit direction; the distance is then drawn evenly from 0 to the
        // radius, so points gather towards the centre.
        point.Normalize();
        point *= Random.Range(0f, spawnZoneRadius);
        point += transform.position;
        return point;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, spawnZoneRadius);
    }
}
