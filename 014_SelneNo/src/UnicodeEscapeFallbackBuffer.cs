/*
 * Replaces each character an encoder cannot encode with escape text, made of a prefix and the
 * UTF-16 code unit formatted by a format string from StringDecoder, and hands it out one character
 * at a time.
 */
using System.Text;

[Tag]
internal sealed class UnicodeEscapeFallbackBuffer : EncoderFallbackBuffer
{
	private int index;

	private string replacement = string.Empty;

	public UnicodeEscapeFallbackBuffer()
	{
	}

	public override int Remaining => replacement.Length - index;

	public override bool Fallback(char charUnknown, int index)
	{
		replacement = Escape(charUnknown);
		this.index = 0;
		return true;
	}

	public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index)
	{
		// A surrogate pair gets one escape for each of its code units.
		replacement = Escape(charUnknownHigh) + Escape(charUnknownLow);
		this.index = 0;
		return true;
	}

	public override char GetNextChar()
	{
		if (index < replacement.Length)
		{
			return replacement[index++];
		}
		// An exhausted buffer returns the null character, which tells the encoder that the
		// replacement is finished.
		return '\0';
	}

	public override bool MovePrevious()
	{
		if (index == 0)
		{
			return false;
		}
		index--;
		return true;
	}

	private string Escape(char value)
	{
		string prefix = StringDecoder.DecodeString(312959307);
		ushort code = value;
		return prefix + code.ToString(StringDecoder.DecodeString(312637558));
	}
}
