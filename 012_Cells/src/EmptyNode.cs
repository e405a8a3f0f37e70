/// <summary>
/// Fill provider of kind None whose ApplyTo copies nothing.
/// </summary>
internal sealed class EmptyNode : IFillProvider
{
	internal override void ApplyTo(IFillProvider source, CopyContext context)
	{
	}

	internal override FillKind2 Kind()
	{
		return FillKind2.None;
	}
}
