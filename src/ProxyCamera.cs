/*
 * Lets the player walk inside a moving vehicle by standing in a static copy of it, while a proxy
 * camera shows the view from the moving one. Begin moves the player from the dynamic vehicle's
 * space into the static copy's space and switches to the proxy camera, and Stop does the reverse.
 * While active, Update places the proxy where the real camera would be inside the dynamic vehicle,
 * or at the seat's head transform while sitting. The GameObject's active flag serves as the
 * running state. Both calls fire onCameraTransformChange with the camera transform now in use.
 */
using UnityEngine;

public class ProxyCamera : MonoBehaviour
{
    [Header("Transforms")]
    [SerializeField]
    private Transform staticVehicleRoot;
    [SerializeField]
    private Transform realCamera;
    [SerializeField]
    private Transform dynamicVehicleRoot;
    [SerializeField]
    private Transform seatedHeadTransform;

    [Header("Other")]
    [SerializeField]
    private ScriptEventTransform onCameraTransformChange;
    [SerializeField]
    private PlayerMovement playerMovement;
    [SerializeField]
    private GameObject playerCameraObject;

    [Header("Events")]
    [SerializeField]
    private ScriptEventSitting sittingEvents;

    public bool isSitting;

    private void Awake()
    {
        // Starts inactive, so Update runs only between Begin and Stop.
        gameObject.SetActive(false);
        sittingEvents.StandEvent += OnStand;
        sittingEvents.SitEvent += OnSit;
        CopyCameraSettings(realCamera.GetComponent<Camera>());
    }

    private void OnSit(DriverSeat seat)
    {
        isSitting = true;
        // The seat passed by the sitting event supplies the head transform that Update follows.
        seatedHeadTransform = seat.HeadTransform;
    }

    private void OnStand(DriverSeat seat)
    {
        isSitting = false;
    }

    private void CopyCameraSettings(Camera realCamera)
    {
        var proxy = GetComponent<Camera>();
        proxy.nearClipPlane = realCamera.nearClipPlane;
        proxy.farClipPlane = realCamera.farClipPlane;
        proxy.fieldOfView = realCamera.fieldOfView;
    }

    public void Begin(Transform dynamicRoot, Transform staticRoot)
    {
        if (gameObject.activeSelf)
        {
            Debug.Log("trying to start proxy when it's alread running, this may have been caused by a new physics layer interacting with the player trigger layer");
            return;
        }
        dynamicVehicleRoot = dynamicRoot;
        staticVehicleRoot = staticRoot;
        Begin();
    }

    public void Begin()
    {
        if (gameObject.activeSelf)
        {
            Debug.Log("trying to start proxy when it's alread running, this may have been caused by a new physics layer interacting with the player trigger layer");
            return;
        }
        // The position relative to the dynamic root is reapplied relative to the static root: a
        // player 2 m in front of the dynamic root's origin ends up 2 m in front of the static
        // root's origin.
        var staticPosition = staticVehicleRoot.TransformPoint(dynamicVehicleRoot.InverseTransformPoint(playerMovement.transform.position));
        playerMovement.Teleport(staticPosition);
        // Removes the dynamic root's yaw so the heading is kept relative to the vehicle; Stop
        // multiplies it back in.
        playerMovement.transform.rotation = playerMovement.transform.rotation * Quaternion.Inverse(Quaternion.Euler(0, dynamicVehicleRoot.eulerAngles.y, 0));
        playerCameraObject.SetActive(false);
        onCameraTransformChange.Fire(transform);
        gameObject.SetActive(true);
    }

    public void Stop()
    {
        if (!gameObject.activeSelf)
        {
            Debug.Log("Tried to disable proxy when it's already off, this might be happening due to havign two colliders on player (CC and Capsule)");
            return;
        }
        gameObject.SetActive(false);
        playerCameraObject.SetActive(true);
        var dynamicPosition = dynamicVehicleRoot.TransformPoint(staticVehicleRoot.InverseTransformPoint(playerMovement.transform.position));
        playerMovement.Teleport(dynamicPosition);
        playerMovement.transform.rotation = Quaternion.Euler(0, dynamicVehicleRoot.eulerAngles.y, 0) * playerMovement.transform.rotation;
        onCameraTransformChange.Fire(realCamera);
    }

    private void Update()
    {
        if (isSitting)
        {
            transform.position = seatedHeadTransform.position;
            transform.rotation = seatedHeadTransform.rotation;
            return;
        }
        transform.position = dynamicVehicleRoot.TransformPoint(staticVehicleRoot.InverseTransformPoint(realCamera.position));
        transform.rotation = dynamicVehicleRoot.rotation * realCamera.rotation;
    }
}
