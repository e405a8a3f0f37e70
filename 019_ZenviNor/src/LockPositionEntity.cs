/// <summary>
/// Writes a lock-position entity: one zero byte for extended refs, and a flag that is true only
/// when LockPositionFlag equals 1, with null counting as 0.
/// </summary>
internal class LockPositionEntity : abcn
{
	public override void Close()
	{
		this.InitializeDataList();
		base.Close();
		this.SyncContextState();
	}

	protected override void WriteExtendedRefs()
	{
		this.WriteByte(0);
	}

	protected override void WriteSubclassMarker()
	{
		this.WriteFlag((this.Attrib.LockPositionFlag ?? 0) == 1);
	}

	public override void WriteString(string value)
	{
		this.AddStringValue(value);
	}

	protected override void OnInitialize()
	{
		this.OnUpdate();
		base.OnInitialize();
	}
}
