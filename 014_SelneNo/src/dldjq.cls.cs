/*
 * Builds an ASCII string from the input bytes as this pattern node advances over them. Each byte
 * consumed is appended to a builder, and when the owner is notified, the builder's text becomes
 * the result that GetResultText returns.
 */
using System.Linq;
using System.Text;

internal sealed class AsciiTokenCollector : ExceptionWrappingBase
{
	private string _convertedString;

	private StringBuilder _stringBuilder;

	public AsciiTokenCollector(CodecOptions options, ExceptionWrappingBase parent)
		: base(options, parent)
	{
		this.secondaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522878864)) };
		this.primaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522884086)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522931345)), Encoding.ASCII.GetBytes(StringTable.GetString(1522931367)) };

		this.SetChildren(new BytePatternNode[0]);
	}

	public string GetResultText()
	{
		return this._convertedString;
	}

	public void SetResultText(string value)
	{
		this._convertedString = value;
	}

	public override void ResetState()
	{
		_convertedString = null;
		// This is the only place the builder is created, so ResetState must run before
		// AdvanceCounter appends to it.
		this._stringBuilder = new StringBuilder();
		base.ResetState();
	}

	protected override void AdvanceCounter(int number)
	{
		byte characterByte = this.input[number];
		// Bytes above 0x7F fall outside ASCII and are replaced by 0x3F, the question mark.
		if (characterByte > 0x7F)
		{
			characterByte = 0x3F;
		}

		this._stringBuilder.Append((char)characterByte);
		base.AdvanceCounter(number);
	}

	public override void Handle(object currentData)
	{
		base.Handle(currentData);
	}

	protected override void NotifyOwner()
	{
		this._convertedString = this._stringBuilder.ToString();
		base.NotifyOwner();
	}
}
