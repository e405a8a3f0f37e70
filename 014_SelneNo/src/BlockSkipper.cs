/// <summary>
/// Applying to any target ignores the context and just sets the position to 8.
/// </summary>
internal sealed class BlockSkipper : PositionedRecord
{
	public override void ApplyToTarget(NestedStreamContext context)
	{
		SetPosition(8L);
	}
}
