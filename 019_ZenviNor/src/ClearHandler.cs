/// <summary>
/// Clears the device context's clip region by setting it to null.
/// </summary>
internal sealed class ClearHandler : ActionBase
{
	public override void ExecuteCore(FileCacheKey key, DeviceContext context)
	{
		context.SetClipRegion(null);
	}
}
