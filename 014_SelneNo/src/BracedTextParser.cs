/*
 * Collects bytes into text until the primary pattern appears at brace depth zero, so nested braces
 * inside the text don't end it. AdvanceCounter tracks the depth and records each byte, NotifyOwner
 * publishes the collected text, and ResetState clears text, builder and depth.
 */
using System;
using System.Text;

internal sealed class BracedTextParser : BytePatternNode
{
	private String text;
	private StringBuilder builder;
	private int depth;

	public BracedTextParser(BytePatternNode container, byte[] data)
		: base(container, data)
	{
		this.SetRepeating(true);
		this.secondaryPatterns = new byte[][] {Encoding.ASCII.GetBytes(StringTable.GetString(1522869773)) };
		this.primaryPatterns = new byte[][] {Encoding.ASCII.GetBytes(StringTable.GetString(1522944722)) };
		this.builder = new StringBuilder();
	}

	public String GetText()
	{
		return this.text;
	}

	public void SetText(String value)
	{
		this.text = value;
	}

	public override void ResetState()
	{
		this.text = null;
		this.builder = new StringBuilder();
		this.depth = 0;
		base.ResetState();
	}

	protected override byte[] FindPattern(int position, out int found)
	{
		found = -1;

		byte[] pattern = this.GetPrimaryPatterns()[0];
		// A match counts only at depth zero; the pattern met after an unclosed { is treated as
		// content.
		if (ScannerUtils.bmnq(this.input, position, pattern) && this.depth == 0)
		{
			found = position;
			return pattern;
		}
		else
			return null;
	}
	protected override void AdvanceCounter(int index)
	{
		if (input[index] == '{')
		{
			depth++;
		}
		else if (input[index] == '}')
		{
			depth--;
		}
		// Each byte is decoded as ASCII on its own, so bytes above 127 become '?'.
		this.builder.Append(Encoding.ASCII.GetString(new byte[] { input[index] }));
		base.AdvanceCounter(index);
	}

	protected override void NotifyOwner()
	{
		this.text = builder.ToString();
		base.NotifyOwner();
	}
}
