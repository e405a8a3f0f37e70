using System.Text;

/// <summary>
/// Pattern node that collects the non-space bytes it steps over into a buffer. When the node is
/// left, the buffer is published as text and the node disables itself. Reset discards both the
/// buffer and the text before the base reset.
/// </summary>
sealed class PlainTextReader : PatternNode
{
	private string text;

	private StringBuilder buffer;

	public PlainTextReader(PatternNode parent, byte[] data)
		: base(parent, data)
	{
		skipPatterns = new byte[0][];
		// There are no skip patterns; the five match patterns come from StringTable as ASCII
		// bytes.
		matchPatterns = new byte[5][] { Encoding.ASCII.GetBytes(StringTable.d(2013342408)), Encoding.ASCII.GetBytes(StringTable.d(2013332779)), Encoding.ASCII.GetBytes(StringTable.d(2013332755)), Encoding.ASCII.GetBytes(StringTable.d(2013332763)), Encoding.ASCII.GetBytes(StringTable.d(2013332739)) };
		buffer = new StringBuilder();
	}

	public string GetParent()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	public override void Reset()
	{
		text = null;
		buffer = new StringBuilder();
		base.Reset();
	}

	/// <summary>
	/// Always succeeds, returning an empty pattern that ends where it starts.
	/// </summary>
	protected override bool TryMatchPattern(int position, out byte[] pattern, out int end)
	{
		end = position;
		pattern = new byte[0];
		return true;
	}

	protected override byte[] FindMatch(int start, out int end)
	{
		byte[] match = base.FindMatch(start, out end);
		// Only the first byte of three of the five pattern strings is tested. Any other byte at
		// end moves end to start - 1, while the match is still returned.
		if (match != null && input[end] != Encoding.ASCII.GetBytes(StringTable.d(2013342408))[0] && input[end] != Encoding.ASCII.GetBytes(StringTable.d(2013332763))[0] && input[end] != Encoding.ASCII.GetBytes(StringTable.d(2013332739))[0])
		{
			end = start - 1;
		}
		return match;
	}

	protected override void IncrementCounter(int position)
	{
		// Byte 32 is a space. Encoding.ASCII turns a byte above 127 into '?'.
		if (input[position] != 32)
		{
			buffer.Append(Encoding.ASCII.GetString(new byte[1] { input[position] }));
		}
		base.IncrementCounter(position);
	}

	protected override void LeaveNode()
	{
		text = buffer.ToString();
		SetEnabled(false);
		base.LeaveNode();
	}
}
