/// <summary>
/// Wraps the base read and write: reading clears the buffer first, Process writes into a new buffer
/// and commits it afterwards, text uses plain strings, and WriteFields resets the handle base
/// before writing.
/// </summary>
internal sealed class CadSectionHandler : ItemListWriter2
{
	public override void ReadBody()
	{
		this.ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		this.StartNewBuffer();
		base.Process(writer);
		this.CommitBuffer();
	}

	internal override string ReadText()
	{
		return this.ReadString();
	}

	internal override void WriteText(string value)
	{
		this.WriteString(value);
	}

	protected override void ReadTail()
	{
		this.SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		this.ResetHandleBase();
		base.WriteFields(writer);
	}
}
