/// <summary>
/// A StateBase child that only stores a SessionContext, read and replaced through its accessors.
/// </summary>
internal sealed class SessionNode : StateBase
{
	private SessionContext context;

	internal SessionNode(StateBase parent)
		: base(parent)
	{
	}

	internal SessionContext GetContext()
	{
		return context;
	}

	internal void SetContext(SessionContext value)
	{
		context = value;
	}
}
