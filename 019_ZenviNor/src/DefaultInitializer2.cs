/// <summary>
/// Overrides the suffix step to read one bit and discard its value.
/// </summary>
internal class DefaultInitializer2 : SpatialFilterObject
{
	protected override void ReadSuffix()
	{
		ReadBit();
	}
}
