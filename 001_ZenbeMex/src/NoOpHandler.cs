/// <summary>
/// An operation whose Run does nothing; its base is built with layout type 1, null and 0.
/// </summary>
internal sealed class NoOpHandler : OperationBase2
{
	public NoOpHandler()
		: base((LayoutType)1, null, 0)
	{
	}

	internal override void Run()
	{
	}
}
