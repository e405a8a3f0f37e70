/// <summary>
/// Proxy object that prepares its data list before closing
/// </summary>
internal sealed class RecordSaver : ProxyObject
{
	public override void Close()
	{
		// The data list must exist before the base closes, and the context is synced only after
		// closing.
		InitializeDataList();
		base.Close();
		SyncContextState();
	}
}
