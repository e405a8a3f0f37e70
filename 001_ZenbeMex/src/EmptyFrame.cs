/// <summary>
/// A frame-kind block with no payload whose processing step does nothing.
/// </summary>
internal sealed class EmptyFrame : BlockBase
{
	public EmptyFrame()
		: base(LayoutKind.Frame, null, 0)
	{
	}

	internal override void OnProcess()
	{
	}
}
