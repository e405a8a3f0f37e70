/// <summary>
/// Writes a block record. Strings are collected through AddStringValue, and the flags code is not
/// written. The end flags hold three block-table values. OnInitialize moves the buffer back one
/// position before OnUpdate and the base initialization.
/// </summary>
internal sealed class BlockRecordWriter : BlockEntity
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	protected override void WriteFlagsCode(short code)
	{
	}

	public override void WriteString(string value)
	{
		AddStringValue(value);
	}

	protected override void WriteEndFlags()
	{
		WriteSmallInt(GetBlockTable().frso());
		WriteShort(GetBlockTable().BlockExplodability);
		WriteByte((byte)GetBlockTable().BlockScalability);
	}

	protected override void OnInitialize()
	{
		BitWriter5 buffer = GetBuffer();
		buffer.SetPosition(buffer.GetPosition() - 1);
		OnUpdate();
		base.OnInitialize();
	}
}
