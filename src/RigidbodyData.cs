using UnityEngine;

/// <summary>
/// A copy of a Rigidbody's settings, to rebuild the body after it has been destroyed.
/// </summary>
public class RigidbodyData
{
    private readonly float mass;
    private readonly float drag;
    private readonly float angularDrag;
    private readonly bool useGravity;
    private readonly bool isKinematic;

    public RigidbodyData(Rigidbody rigidbody)
    {
        mass = rigidbody.mass;
        drag = rigidbody.drag;
        angularDrag = rigidbody.angularDrag;
        useGravity = rigidbody.useGravity;
        isKinematic = rigidbody.isKinematic;
    }

    public void ApplyValues(Rigidbody rigidbody)
    {
        rigidbody.mass = mass;
        rigidbody.drag = drag;
        rigidbody.angularDrag = angularDrag;
        rigidbody.useGravity = useGravity;
        rigidbody.isKinematic = isKinematic;
    }
}
