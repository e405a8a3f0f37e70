/*
 * Turns text runs and special characters into ApplyFont calls on the supplied IFontApplier,
 * choosing a script class for each call. Each special-character method sends a one-character
 * string whose script comes from CharacterScripts.awed, and every path ends in ApplyFontText.
 */
using ZenbeMex;

internal sealed class FontStyler : gvu
{
	internal FontStyler(IFontApplier fontApplier)
	{
		this.fontApplier = fontApplier;
	}

	public void ApplyFontText(Font font, string text, ScriptClass script)
	{
		// A complex-script or bidi font overrides the caller's script with ComplexScript, even for
		// a character classified otherwise.
		if (font.ComplexScript || font.Bidi)
		{
			script = ScriptClass.ComplexScript;
		}
		this.fontApplier.ApplyFont(text, font, script);
	}

	public void ApplyCarriageReturn(Font font)
	{
		this.ApplyChar(font, '\r');
	}

	/// <summary>
	/// Line breaks are sent as the '\v' character, distinct from carriage returns.
	/// </summary>
	public void ApplyLineBreak(Font font)
	{
		this.ApplyChar(font, '\v');
	}

	public void ApplyPageBreak(Font font)
	{
		this.ApplyChar(font, '\f');
	}

	public void ApplyShapeBreak(Font font)
	{
		this.ApplyChar(font, '\u000e');
	}

	public void ApplyTab(Font font)
	{
		this.ApplyChar(font, '\t');
	}

	public void ApplyNoBreakSpace(Font font)
	{
		this.ApplyChar(font, '\u00A0');
	}

	public void ApplyNonBreakHyphen(Font font)
	{
		this.ApplyChar(font, '\u001e');
	}

	public void ApplyUnitSeparator(Font font)
	{
		this.ApplyChar(font, '\u001f');
	}

	public void ApplyOptionalHyphen(Font font)
	{
		this.ApplyChar(font, '\u00AD');
	}

	public bool IsSpecial()
	{
		return false;
	}

	public void ApplyDirection(Font font, bool isRightToLeft)
	{
		// Sends U+200F, the right-to-left mark, when isRightToLeft is true, and U+200E, the
		// left-to-right mark, otherwise.
		this.ApplyChar(font, isRightToLeft ? '\u200F' : '\u200E');
	}

	private void ApplyChar(Font font, char character)
	{
		this.ApplyFontText(font, character.ToString(), CharacterScripts.awed((int)character, font));
	}

	private readonly IFontApplier fontApplier;
}
