/// <summary>
/// Receives event messages through a single Dispatch method that takes an EventMessage.
/// </summary>
internal interface IEventDispatcher
{
	[MarkerAttribute2(true)]
	void Dispatch(EventMessage message);
}
