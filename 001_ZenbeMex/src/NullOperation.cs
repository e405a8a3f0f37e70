/// <summary>
/// A LayoutKind.Null block with argument 0 whose Execute does nothing.
/// </summary>
internal sealed class NullOperation : BlockBase
{
	public NullOperation(BlockSource source)
		: base(LayoutKind.Null, source, 0)
	{
	}

	internal override void Execute()
	{
	}
}
