/// <summary>
/// Adds the context's current pen to its clip region, and does nothing when there is no clip
/// region.
/// </summary>
internal sealed class MetadataApplier : ActionBase
{
	public override void ExecuteCore(FileCacheKey obj, DeviceContext reader)
	{
		if (reader.GetClipRegion() != null)
		{
			reader.GetClipRegion().AddGeometry(reader.GetPen());
		}
	}
}
