/// <summary>
/// Creates a new MarkerByteSource2 on every CreateElement call.
/// </summary>
internal sealed class DefaultEntityFactory : ValueApplierBase
{
	internal override StyledElement CreateElement()
	{
		return new MarkerByteSource2();
	}
}
