/// <summary>
/// Returns a new change node holding empty text on every call.
/// </summary>
internal sealed class EmptyStringSource : IContainerProvider
{
	public IChangeInfo Container()
	{
		return new TextChangeNode("");
	}
}
