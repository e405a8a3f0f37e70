/// <summary>
/// Calls ehqo on the context's clip region when one exists and does nothing otherwise.
/// </summary>
internal sealed class ReleaseAction : ActionBase
{
	public override void ExecuteCore(FileCacheKey record, DeviceContext context)
	{
		if (context.GetClipRegion() != null)
		{
			context.GetClipRegion().ehqo();
		}
	}
}
