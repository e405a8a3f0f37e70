/// <summary>
/// Adds one step around each base hook. Reading clears the buffer before the body and seeks to the
/// owner handle before the tail. Processing wraps the base in a new buffer that is committed
/// afterward, writing resets the handle base first, and text goes through plain string reads and
/// writes.
/// </summary>
internal sealed class LabelReader: RadialDimensionConverter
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
protected override void WriteFields(
BitWriter5 writer)
	{
	this.ResetHandleBase();
	base.WriteFields(writer);
	}
}
