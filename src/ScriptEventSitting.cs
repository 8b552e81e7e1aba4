/*
 * Event asset with separate sit and stand events, each passing the DriverSeat involved; HUD and
 * ProxyCamera subscribe to both.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Data/Events/Sitting")]
public class ScriptEventSitting : ScriptableObject
{
    public event System.Action<DriverSeat> SitEvent;
    public event System.Action<DriverSeat> StandEvent;

    public void Sit(DriverSeat seat)
    {
        SitEvent?.Invoke(seat);
    }
    
    public void Stand(DriverSeat seat)
    {
        StandEvent?.Invoke(seat);
    }
}
