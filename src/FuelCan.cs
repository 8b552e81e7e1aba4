/*
 * A can that holds a fill amount kept between zero and its inspector-set capacity.
 */
using UnityEngine;

public class FuelCan : Item
{
    [field: SerializeField]
    public float Capacity { get; private set; }
    public float FillAmount { get; private set; }
    public float FillPercentage => FillAmount / Capacity;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Add(float amount)
    {
        // Clamped at capacity: with capacity 10, fill 8 and 5 added, the fill becomes 10.
        FillAmount = Mathf.Min(FillAmount + amount, Capacity);
    }

    public void Remove(float amount)
    {
        FillAmount = Mathf.Max(FillAmount - amount, 0);
    }
}
