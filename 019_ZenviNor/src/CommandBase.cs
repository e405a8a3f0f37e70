/// <summary>
/// Draws an arc from a CompositeKey5 shape, using its second and third points bounded by its first
/// box; only unclipped writers are processed.
/// </summary>
internal abstract class CommandBase : ArcDrawerBase
{
	public override void ProcessNode(FileCacheKey shape, DeviceContext writer)
	{
		CompositeKey5 key = (CompositeKey5)shape;
		this.DrawArc(key.GetSecond().ToPoint(), key.GetThird().ToPoint(), key.GetFirst().ToBox(), writer);
	}
	internal override bool TryProcess(FileCacheKey shape, DeviceContext writer)
	{
		return !writer.HasClipRegion();
	}
}
