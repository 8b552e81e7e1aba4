/// <summary>
/// Contract for receivers told when a PollutionVolume is added or removed.
/// </summary>
public interface IPollutionReceiver
{
    void AddVolume(PollutionVolume volume);
    void RemoveVolume(PollutionVolume volume);
}
