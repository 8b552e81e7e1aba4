/// <summary>
/// Contract for objects that can be given control and later release it.
/// </summary>
public interface IControllable
{
    void ReleaseControl();
    void TakeControl();
}
