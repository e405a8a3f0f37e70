/*
 * Holds up to three float parameters and two table indexes parsed from a compact letter-suffixed
 * token, applies the ones that are set to a document state's current frame, and writes them back
 * in the same form. A field still at its sentinel, -32768 for the floats or -1 for the indexes,
 * counts as unset, so Accept skips it and ToString omits it.
 */
using System.Text;

internal sealed class ShapeParameters : NumericFormatBase
{
	/// <summary>
	/// -32768 marks unset; Accept only applies -32767 to 32767, which excludes it.
	/// </summary>
	private float valueA = -32768f;

	private float valueB = -32768f;

	private float valueC = -32768f;

	private int indexI = -1;

	private int indexS = -1;

	public override string GetName()
	{
		return ResourceStrings2.GetString(-922803088);
	}

	public float GetValueA()
	{
		return valueA;
	}

	public void SetValueA(float value)
	{
		valueA = value;
	}

	public float GetValueB()
	{
		return valueB;
	}

	public void SetValueB(float value)
	{
		valueB = value;
	}

	public float GetValueC()
	{
		return valueC;
	}

	public void SetValueC(float value)
	{
		valueC = value;
	}

	public int GetIndexI()
	{
		return indexI;
	}

	public void SetIndexI(int value)
	{
		indexI = value;
	}

	public int GetIndexS()
	{
		return indexS;
	}

	public void SetIndexS(int value)
	{
		indexS = value;
	}

	public override int IndexOf(string text)
	{
		text = text.Substring(2);
		StringBuilder digits = new StringBuilder();
		char[] array = text.ToCharArray();
		foreach (char c in array)
		{
			if (char.IsLetter(c))
			{
				ApplyParameter(c, digits);
				digits = new StringBuilder();
			}
			else if (char.IsDigit(c) || c == '.')
			{
				digits.Append(c);
			}
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		if (valueA >= -32767f && valueA <= 32767f)
		{
			state.GetCurrentFrame().SetParameterA(valueA);
		}
		if (valueB >= -32767f && valueB <= 32767f)
		{
			state.GetCurrentFrame().SetParameterB(valueB);
		}
		if (valueC >= -32767f && valueC <= 32767f)
		{
			state.GetCurrentFrame().SetParameterC(valueC);
		}
		// Indexes are applied only when they fall inside the current frame's table entries.
		if (indexI > -1 && indexI < state.GetCurrentFrame().GetTable().GetEntries().Length)
		{
			state.GetCurrentFrame().SelectIndexI(indexI);
		}
		if (indexS > -1 && indexS < state.GetCurrentFrame().GetTable().GetEntries().Length)
		{
			state.GetCurrentFrame().SelectIndexS(indexS);
		}
	}

	private void ApplyParameter(char letter, StringBuilder digits)
	{
		// A letter with no digits before it, or any letter other than these five, changes nothing.
		if (digits.Length == 0)
		{
			return;
		}
		if (letter == 'A' || letter == 'a')
		{
			valueA = float.Parse(digits.ToString(), NumericFormatBase.DefaultFormat);
		}
		else if (letter == 'B' || letter == 'b')
		{
			valueB = float.Parse(digits.ToString(), NumericFormatBase.DefaultFormat);
		}
		else if (letter == 'C' || letter == 'c')
		{
			valueC = float.Parse(digits.ToString(), NumericFormatBase.DefaultFormat);
		}
		else if (letter == 'I' || letter == 'i')
		{
			indexI = int.Parse(digits.ToString());
		}
		else if (letter == 'S' || letter == 's')
		{
			indexS = int.Parse(digits.ToString());
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
		stringBuilder.Append(ResourceStrings2.GetString(-922803088));
		if (valueA != -32768f)
		{
			stringBuilder.Append(FormatSingle(valueA, NumericFormatBase.FourDigitFormat));
			stringBuilder.Append('a');
		}
		if (valueB != -32768f)
		{
			stringBuilder.Append(FormatSingle(valueB, NumericFormatBase.FourDigitFormat));
			stringBuilder.Append('b');
		}
		if (valueC != -32768f)
		{
			stringBuilder.Append(FormatSingle(valueC, NumericFormatBase.FourDigitFormat));
			stringBuilder.Append('c');
		}
		if (indexI != -1)
		{
			stringBuilder.Append(indexI);
			stringBuilder.Append('i');
		}
		if (indexS != -1)
		{
			stringBuilder.Append(indexS);
			stringBuilder.Append('s');
		}
		char c = stringBuilder[stringBuilder.Length - 1];
		stringBuilder.Replace(c, char.ToUpper(c), stringBuilder.Length - 1, 1);
		return stringBuilder.ToString();
	}
}
