using UnityEngine;

public static class BoundsUtility
{
    /// <summary>
    /// The box enclosing every renderer on root and its children; with none, an empty box at root.
    /// </summary>
    public static Bounds GetCombinedBoundingBoxOfChildren(Transform root)
    {
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>();
        if(renderers.Length == 0)
        {
            return new Bounds(root.position, Vector3.zero);
        }

        Bounds bounds = renderers[0].bounds;
        for(int i = 1; i < renderers.Length; i++)
        {
            bounds.Encapsulate(renderers[i].bounds);
        }
        return bounds;
    }
}
