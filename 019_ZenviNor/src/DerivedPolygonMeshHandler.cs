/// <summary>
/// Adds buffering to the polygon mesh handler: ReadBody clears the buffer, Process writes into a
/// new buffer and then commits it, text goes as strings rather than labels, and WriteFields resets
/// the handle base first.
/// </summary>
internal sealed class DerivedPolygonMeshHandler : CadPolygonMeshHandler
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
