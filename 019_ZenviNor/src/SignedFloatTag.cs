/*
 * Parses a signed float from a text line and keeps whether it was marked signed. Accept forwards a
 * tenth of the amount to the state's SetScaleX, and ToString writes it back with two-digit
 * formatting.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class SignedFloatTag : NamedRecordBase2
{
	private float amount;

	private bool hasSign;

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802515);
	}

	public float GetAmount()
	{
		return amount;
	}

	public void SetAmount(float value)
	{
		amount = value;
	}

	public bool GetHasSign()
	{
		return hasSign;
	}

	public void SetHasSign(bool value)
	{
		hasSign = value;
	}

	public override int IndexOf(string line)
	{
		if (line.Length == 3)
		{
			amount = 0f;
			hasSign = true;
		}
		else
		{
			// The first two characters and the last are dropped: "ab12c" gives 12 with hasSign
			// true, while "ab+12c" gives 12 and leaves hasSign unchanged.
			string text = line.Substring(2, line.Length - 1 - 2);
			if (text.IndexOf('+') > -1)
			{
				amount = float.Parse(text.Substring(1), NumericFormatBase.DefaultFormat);
			}
			else
			{
				amount = float.Parse(text, NumericFormatBase.DefaultFormat);
				if (amount >= 0f)
				{
					hasSign = true;
				}
			}
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// Amounts below -32767 are ignored, and zero is forwarded only when hasSign is set.
		if (amount >= -32767f && (amount != 0f || hasSign))
		{
			state.SetScaleX(LayoutMath.DivideByTen(amount), hasSign);
		}
	}

	public override string ToString()
	{
		string text = FormatSingle(amount, NumericFormatBase.TwoDigitFormat);
		if (!hasSign && amount > 0f)
		{
			text = ResourceStrings2.GetString(-923431416) + text;
		}
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802509).Replace(ResourceStrings2.GetString(-923331296), text);
	}
}
