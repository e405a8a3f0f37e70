/// <summary>
/// Single handler-shaped method that takes a sender object and ChangeArgs and returns nothing.
/// </summary>
internal interface IEventRelay
{
	void Relay(object sender, ChangeArgs args);
}
