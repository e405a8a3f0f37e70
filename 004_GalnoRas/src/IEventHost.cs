/// <summary>
/// Host that exposes the event dispatcher it uses.
/// </summary>
internal interface IEventHost
{
	IEventDispatcher Dispatcher();
}
