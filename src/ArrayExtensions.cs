using System.Runtime.CompilerServices;

public static class ArrayExtensions
{
    private class LastIndex
    {
        public int Value = -1;
    }

    private static readonly ConditionalWeakTable<object, LastIndex> lastIndices = new ConditionalWeakTable<object, LastIndex>();

    /// <summary>
    /// A random element, never the one this same array gave last time unless it holds only one.
    /// </summary>
    public static T GetRandomNoRepeat<T>(this T[] array)
    {
        LastIndex last = lastIndices.GetOrCreateValue(array);
        int index;
        if(array.Length > 1 && last.Value >= 0 && last.Value < array.Length)
        {
            // Draws from the other elements and skips over the last one.
            index = UnityEngine.Random.Range(0, array.Length - 1);
            if(index >= last.Value)
            {
                index++;
            }
        }
        else
        {
            index = UnityEngine.Random.Range(0, array.Length);
        }
        last.Value = index;
        return array[index];
    }
}
