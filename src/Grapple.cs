/*
 * Fires a grappling line along this transform's forward axis. A raycast up to maxLength creates a
 * SpringJoint on the ship's rigidbody, anchored either to the hit rigidbody in its local space or
 * to a fixed world point. A hook object and a line renderer show the connection. While attached,
 * keys 1 and 2 shorten and lengthen the allowed rope length within the minimum and maximum; while
 * detached, key 1 fires and an indicator shows whether a shot would land. Calling
 * OnFireButtonPressed while attached breaks the line.
 */
using UnityEngine;

public class Grapple : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private Rigidbody shipRigidbody;
    [SerializeField] private LineRenderer line;
    [SerializeField] private VisualIndicator willHitIndicator;

    [Header("Vars")]
    [SerializeField] private GameObject hookPrefab;
    [SerializeField] private float minLength = 1f;
    [SerializeField] private float maxLength = 50f;
    [SerializeField] private float changeRate = 10f;

    [Header("Audio")]
    [SerializeField] private AudioSource audio;
    [SerializeField] private AudioClip fireSound;
    [SerializeField] private AudioClip reelingSound;
    [SerializeField] private AudioClip detactSound;

    private SpringJoint spring = null;
    private GameObject hook = null;
    private Vector3 worldAnchor;

    private void Start()
    {
        // A single hook instance is created once and then reused by toggling it active.
        hook = Instantiate(hookPrefab);
        hook.SetActive(false);
        line.enabled = false;
    }

    private void Update()
    {
        if(spring != null)
        {
            if(Input.GetKey(KeyCode.Alpha1))
            {
                // Key 1 reels in toward minLength and key 2 pays out toward maxLength, at
                // changeRate units per second.
                spring.maxDistance = Mathf.Max(spring.maxDistance - Time.deltaTime * changeRate, minLength);
            }

            if(Input.GetKey(KeyCode.Alpha2))
            {
                spring.maxDistance = Mathf.Min(spring.maxDistance + Time.deltaTime * changeRate, maxLength);
            }

            line.SetPosition(0, transform.position);
            // Only hooks on rigidbodies move, so only their line end is refreshed. A world anchor
            // keeps the end point set when firing.
            if(spring.connectedBody != null)
            {
                line.SetPosition(1, hook.transform.position);
            }
        }
        else
        {
            if(Input.GetKeyDown(KeyCode.Alpha1))
            {
                OnFireButtonPressed();
                // The sight update is skipped on the frame the hook is fired.
                return;
            }

            UpdateLaserSight();
        }
    }

    private void UpdateLaserSight()
    {
        RaycastHit hit;
        bool didHit = Physics.Raycast(transform.position, transform.forward, out hit, maxLength);
        willHitIndicator.SetState(didHit);
    }

    public void OnFireButtonPressed()
    {
        if(spring == null)
        {
            FireHook();
        }
        else
        {
            BreakLine();
        }
    }

    private void FireHook()
    {
        audio.clip = fireSound;
        audio.Play();

        RaycastHit hit;
        bool didHit = Physics.Raycast(transform.position, transform.forward, out hit, maxLength);
        if(didHit)
        {
            spring = shipRigidbody.gameObject.AddComponent<SpringJoint>();
            // The joint anchor is in the ship body's local space, and the grapple's localPosition
            // is used as that point.
            spring.anchor = transform.localPosition;

            if(hit.rigidbody != null)
            {
                spring.connectedBody = hit.rigidbody;
                spring.autoConfigureConnectedAnchor = false;
                // The hit point is stored in the hit transform's local space so that it moves with
                // the target.
                spring.connectedAnchor = hit.transform.InverseTransformPoint(hit.point);
                spring.enableCollision = true;
            }
            else
            {
                worldAnchor = hit.point;
                spring.autoConfigureConnectedAnchor = false;
                // With no connected body, the joint treats connectedAnchor as a world position.
                spring.connectedAnchor = worldAnchor;
            }

            spring.minDistance = 0;
            // The rope starts at the distance to the hit point. minDistance 0 lets the ship close
            // in freely, while the joint resists moving farther than maxDistance.
            spring.maxDistance = Vector3.Distance(transform.position, hit.point);
            spring.spring = 1000;
            spring.damper = 1;
            line.enabled = true;
            line.SetPosition(0, transform.position);
            if(hit.rigidbody != null)
            {
                line.SetPosition(1, spring.connectedBody.position);
            }
            else
            {
                line.SetPosition(1, worldAnchor);
            }
            hook.SetActive(true);
            hook.transform.position = hit.point;
            // The hook faces into the surface it struck.
            hook.transform.rotation = Quaternion.LookRotation(-hit.normal, Vector3.up);

            if(hit.rigidbody != null)
            {
                // Parenting makes the hook ride along with a moving target.
                hook.transform.SetParent(hit.rigidbody.transform);
            }
        }
    }

    private void BreakLine()
    {
        Destroy(spring);
        spring = null;
        line.enabled = false;
        hook.SetActive(false);
        // Unparenting leaves the hook independent of the previous target.
        hook.transform.SetParent(null);
    }
}
