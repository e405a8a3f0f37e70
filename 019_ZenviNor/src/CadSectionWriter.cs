/// <summary>
/// Wraps base reading and writing with a string buffer. ReadBody first loads strings into a
/// CompressedDataBuffer from the position just before the owner handle, when the stream indexer
/// returns true for it. ReadText then hands them out in order by advancing an index. Process runs
/// the base write between StartNewBuffer and CommitBuffer.
/// </summary>
internal class CadSectionWriter : StateHandler {
	public override void ReadBody()
	{
		LoadStrings();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		string result = GetColor()[GetColorIndex()];
		SetColorIndex(GetColorIndex() + 1);
		return result;
	}

	internal override void WriteText(string a)
	{
		WriteString(a);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}

	private void LoadStrings()
	{
		SetColor(new CompressedDataBuffer());
		SetColorIndex(0);
		long num = GetOwnerHandle() - 1L;
		if (GetStream()[num])
		{
			GetColor().Open(GetStream(), num, GetEncoding());
			GetColor().ReadStrings();
		}
	}
}
