/// <summary>
/// Loads strings before the base opens: it creates a fresh buffer and resets the index to 0. It
/// reads strings only if the stream flag at owner handle minus one is set. ReadString returns the
/// current entry and advances the index, so reads consume strings in order. Processing wraps the
/// base in a committed buffer, and close and finish reposition handles first.
/// </summary>
internal sealed class StringStackReader: ViewportLock
{
public override void Open()
	{
    this.LoadStrings();
    base.Open();
	}
public override void Process(BitWriter5 writer)
	{
    this.StartNewBuffer();
    base.Process(writer);
    this.CommitBuffer();
	}
internal override string ReadString()
	{
    string text = GetColor()[GetColorIndex()];
    int index = GetColorIndex();
    SetColorIndex(index + 1);
    return text;
	}
internal override void Write(string value)
	{
	this.WriteString(value);
	}
protected override void Close()
	{
	this.SeekToOwnerHandle();
	base.Close();
	}
protected override void Finish(
BitWriter5 writer)
	{
	this.ResetHandleBase();
	base.Finish(writer);
	}
private void LoadStrings()
	{
		SetColor(new CompressedDataBuffer());
		SetColorIndex(0);
		long position = GetOwnerHandle() - 1L;
		if (GetStream()[position])
			{
			GetColor().Open(GetStream(), position, GetEncoding());
			GetColor().ReadStrings();
			}
	}
}
