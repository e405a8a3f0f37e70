/*
 * Collects each byte the base node passes to AppendByte as one ASCII character, and on Complete
 * turns the collected characters into the text that GetText returns. Until then, GetText gives
 * null or the last completed or set value.
 */
using System.Text;

internal sealed class AsciiStringReader : FilterNode
{
	private string text;

	private StringBuilder builder;

	public AsciiStringReader(FilterNode parent, byte[] data) : base(parent, data)
	{
		StartTags = new byte[][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109493067)) };
		EndTags = new byte[][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109491798)) };
		builder = new StringBuilder();
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public override void Reset()
	{
		// Reset also replaces the builder, so characters from an unfinished read do not carry into
		// the next one.
		text = null;
		builder = new StringBuilder();
		base.Reset();
	}

	protected override void AppendByte(int index)
	{
		builder.Append(Encoding.ASCII.GetString(new byte[] { InputBuffer[index] }));
		base.AppendByte(index);
	}

	protected override void Complete()
	{
		text = builder.ToString();
		base.Complete();
	}
}
