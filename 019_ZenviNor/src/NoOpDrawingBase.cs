/// <summary>
/// Viewport lock settings whose field load and write hooks do nothing.
/// </summary>
internal sealed class NoOpDrawingBase : ViewportLockSettings
{
	protected override void OnLoadFields()
	{
	}

	protected override void OnWriteFields()
	{
	}
}
