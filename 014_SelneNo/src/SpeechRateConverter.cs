/*
 * Converts SpeechRate members to and from keyword strings in StringTable. ToString and TryParse
 * use the same seven string ids, so the keyword ToString gives for a member is the text TryParse
 * tests the lower-cased input against.
 */
using System;
using Aspose.Css.Model.Type;
internal sealed class SpeechRateConverter : EnumConverterBase<SpeechRate>
{
	public SpeechRateConverter()
	{
	}

	/// <summary>
	/// Members outside the seven cases, such as cast integers, throw ArgumentException.
	/// </summary>
	public override string ToString(SpeechRate value)
	{
		switch (value)
		{
			case SpeechRate.XSlow: return StringTable.GetString(1522938180);
			case SpeechRate.Slow: return StringTable.GetString(1522940589);
			case SpeechRate.Medium: return StringTable.GetString(1522928250);
			case SpeechRate.Fast: return StringTable.GetString(1522940566);
			case SpeechRate.XFast: return StringTable.GetString(1522938187);
			case SpeechRate.Faster: return StringTable.GetString(1522938174);
			case SpeechRate.Slower: return StringTable.GetString(1522938157);
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}

	/// <summary>
	/// Checks run in member order and the first equal entry wins. Input matching none of them
	/// throws ArgumentException instead of returning false, and null input fails at ToLower.
	/// </summary>
	public override bool TryParse(string value, out SpeechRate result)
	{
		string text = value.ToLower();
		if (text == StringTable.GetString(1522938180))
		{
			result = SpeechRate.XSlow;
			return true;
		}
		if (text == StringTable.GetString(1522940589))
		{
			result = SpeechRate.Slow;
			return true;
		}
		if (text == StringTable.GetString(1522928250))
		{
			result = SpeechRate.Medium;
			return true;
		}
		if (text == StringTable.GetString(1522940566))
		{
			result = SpeechRate.Fast;
			return true;
		}
		if (text == StringTable.GetString(1522938187))
		{
			result = SpeechRate.XFast;
			return true;
		}
		if (text == StringTable.GetString(1522938174))
		{
			result = SpeechRate.Faster;
			return true;
		}
		if (text == StringTable.GetString(1522938157))
		{
			result = SpeechRate.Slower;
			return true;
		}
		throw new ArgumentException(StringTable.GetString(1522928160));
	}
}
