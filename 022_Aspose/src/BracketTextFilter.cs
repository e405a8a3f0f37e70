/*
 * Collects the bytes found after a start marker until a matching end marker, and keeps a count of
 * square-bracket nesting so an end marker inside nested brackets does not end the capture. Each
 * captured byte goes into a StringBuilder. Finish turns the builder into the Text value. Reset
 * clears the text, the builder and the depth so the filter can be used again.
 */
using System.Text;

internal sealed class BracketTextFilter : FilterNode
{
	private string text;

	private StringBuilder builder;

	private int depth;

	public BracketTextFilter(FilterNode parent, byte[] data)
		: base(parent, data)
	{
		SetCapturing(true);
		startMarkers = new byte[1][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109493034L)) };
		endMarkers = new byte[1][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109493074L)) };
		builder = new StringBuilder();
	}

	public string Text()
	{
		return text;
	}

	public void Text(string value)
	{
		text = value;
	}

	public override void Reset()
	{
		text = null;
		builder = new StringBuilder();
		depth = 0;
		base.Reset();
	}

	/// <summary>
	/// An end marker closes the capture only when no bracket opened during capture is still open.
	/// With "[x]" inside the capture, depth rises to 1 and drops back to 0, so a later end marker
	/// is accepted.
	/// </summary>
	protected override byte[] TryMatchClose(int index, out int position)
	{
		position = -1;
		byte[] array = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109493074L));
		if (ByteTextHelper.MatchesAt(buffer, index, array) && depth == 0)
		{
			position = index;
			return array;
		}

		return null;
	}

	/// <summary>
	/// Byte 91 is the ASCII '[' and byte 93 is the ASCII ']'. The depth changes before the byte is
	/// appended, so the brackets themselves become part of the captured text.
	/// </summary>
	protected override void CaptureByte(int index)
	{
		if (buffer[index] == 91)
		{
			depth++;
		}
		else if (buffer[index] == 93)
		{
			depth--;
		}
		builder.Append(Encoding.ASCII.GetString(new byte[1] { buffer[index] }));
		base.CaptureByte(index);
	}

	protected override void Finish()
	{
		text = builder.ToString();
		base.Finish();
	}
}
