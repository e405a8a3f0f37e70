/// <summary>
/// Close prepares the data list, runs the base close, then syncs context state.
/// </summary>
internal sealed class CadEntityPartWriter : LineEntityData, IFlushable2
{
	public override void Close()
	{
		this.InitializeDataList();
		base.Close();
		this.SyncContextState();
	}
}
