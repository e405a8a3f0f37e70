using System.Text;

/// <summary>
/// Collects ASCII text from the matched bytes.
/// </summary>
internal sealed class AsciiTextWriter : ChainedRuleBase
{
	/// <summary>
	/// Represents the collected text.
	/// </summary>
	private string text;

	/// <summary>
	/// Represents the text buffer.
	/// </summary>
	private StringBuilder buffer;

	/// <summary>
	/// Initializes a new instance of the <see cref="AsciiTextWriter"/> class.
	/// </summary>
	/// <param name="context">The decode context.</param>
	/// <param name="parent">The parent rule.</param>
	public AsciiTextWriter(DecodeContext context, ChainedRuleBase parent) : base(context, parent)
	{
		this.endSequences = new byte[][] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481111)) };
		this.startSequences = new byte[][]
		{
			Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312476153)),
			Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312691213)),
			Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312691327))
		};
		this.SetChildren(new PatternNode[0]);
	}

	/// <summary>
	/// Gets the collected text.
	/// </summary>
	/// <returns>The text</returns>
	public string GetText()
	{
		return this.text;
	}

	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="value">The text.</param>
	public void SetText(string value)
	{
		this.text = value;
	}

	/// <inheritdoc />
	public override void ResetState()
	{
		this.text = null;
		this.buffer = new StringBuilder();
		base.ResetState();
	}

	/// <inheritdoc />
	protected override void Advance(int index)
	{
		byte value = this.input[index];
		if (value > 127)
		{
			// Non-ASCII bytes are replaced with '?'
			value = 63;
		}

		this.buffer.Append((char)value);
		base.Advance(index);
	}

	/// <inheritdoc />
	public override void Accept(object value)
	{
		base.Accept(value);
	}

	/// <inheritdoc />
	protected override void Finish()
	{
		this.text = this.buffer.ToString();
		base.Finish();
	}
}
