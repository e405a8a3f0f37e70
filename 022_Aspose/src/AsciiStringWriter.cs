/*
 * Collects each input byte as an ASCII character while a document runs. BeginDocument clears the
 * text and starts a fresh builder, AppendByte adds to it, and EndDocument publishes the result, so
 * GetText returns null in between. Terminators and delimiters come from the string table, and no
 * filters are set.
 */
using System.Text;

internal sealed class AsciiStringWriter : BaseNode
{
	private string text;

	private StringBuilder builder;

	public AsciiStringWriter(PixelBufferOptions options, BaseNode parent)
		: base(options, parent)
	{
		terminators = new byte[1][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582038)) };
		delimiters = new byte[3][]
		{
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109594052)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502555)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502531))
		};
		SetFilters(new FilterNode[0]);
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public override void BeginDocument()
	{
		text = null;
		builder = new StringBuilder();
		base.BeginDocument();
	}

	protected override void AppendByte(int index)
	{
		// Encoding.ASCII turns bytes above 127 into '?'.
		builder.Append(Encoding.ASCII.GetString(new byte[1] { inputBuffer[index] }));
		base.AppendByte(index);
	}

	public override void WriteValue(object value)
	{
		base.WriteValue(value);
	}

	protected override void EndDocument()
	{
		text = builder.ToString();
		base.EndDocument();
	}
}
