/// <summary>
/// Proxy entity handler that adds steps around base reading and writing. The buffer is cleared
/// before ReadBody, and Process runs between StartNewBuffer and CommitBuffer. The owner handle is
/// sought before ReadTail, the handle base is reset before WriteFields, and the data bit position
/// comes from GetColor().
/// </summary>
internal class TimedContext : ProxyEntityHandler
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 rules)
	{
		StartNewBuffer();
		base.Process(rules);
		CommitBuffer();
	}

	protected override long GetDataBitPosition()
	{
		return GetColor().GetBitPosition();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string path)
	{
		WriteString(path);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 rules)
	{
		ResetHandleBase();
		base.WriteFields(rules);
	}
}
