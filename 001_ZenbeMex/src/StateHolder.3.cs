/// <summary>
/// Copies a RelativePoint from the parser's parameters when OnCreated runs and exposes it through
/// Context().
/// </summary>
internal sealed class StateHolder : RecordParser4
{
	private RelativePoint context;
	public StateHolder() : base()
	{
	}
	protected override void OnCreated()
	{
		SetContext(GetParameters().bgxc());
	}
	public RelativePoint Context()
	{
		return context;
	}
	private void SetContext(RelativePoint value)
	{
		context = value;
	}
}
