/// <summary>
/// An object that registers for named custom events and receives each with a world position.
/// </summary>
public interface ICustomEventReceiver
{
	void CheckForIllegalCustomEvents();
	void ReceiveEvent(string customEventName, UnityEngine.Vector3 originPoint);
	bool SubscribesToEvent(string customEventName);
	void RegisterReceiver();
	void UnregisterReceiver();
}
