/*
 * Gathers the bytes a BaseNode emits as symbols into an ASCII string. Reset drops the previous
 * text and starts a new builder. Each AppendSymbol call adds the symbol byte at the given index.
 * Finish turns the builder into the text that GetCollectedText returns.
 */
using System.Text;

internal sealed class AsciiTextCollector : BaseNode
{
	private string text;

	private StringBuilder builder;

	public string GetCollectedText()
	{
		return text;
	}

	public void SetCollectedText(string value)
	{
		text = value;
	}

	public AsciiTextCollector(PixelBufferOptions options, BaseNode parent) : base(options, parent)
	{
		this.headerStrings = new byte[][]
		{
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581744))
		};
		this.footerStrings = new byte[][]
		{
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109594052)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502555)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502531))
		};
		WriteData(new FilterNode[0]);
	}

	public override void Reset()
	{
		this.text = null;
		this.builder = new StringBuilder();
		base.Reset();
	}

	protected override void AppendSymbol(int index)
	{
		// Each byte is decoded on its own, so a byte above 127 becomes the ASCII replacement
		// character '?'.
		this.builder.Append(Encoding.ASCII.GetString(new byte[]
		{
			this.symbols[index]
		}));
		base.AppendSymbol(index);
	}

	public override void WriteObject(object value)
	{
		base.WriteObject(value);
	}

	protected override void Finish()
	{
		// Until Finish runs after a Reset, GetCollectedText returns null, because Reset clears the
		// text.
		this.text = this.builder.ToString();
		base.Finish();
	}
}
