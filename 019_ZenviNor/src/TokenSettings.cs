/*
 * Parses, applies and prints a TY; command with three optional integer settings, each -1 when
 * unset. IndexOf fills the settings from command text, Accept pushes the set ones into the
 * document state, and ToString writes them back in command form.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class TokenSettings : NumericFormatBase
{
	private int ordinal = -1;

	private int count = -1;

	private int tabStop = -1;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return "TY;";
	}

	public int GetOrdinal()
	{
		return ordinal;
	}

	public void SetOrdinal(int value)
	{
		ordinal = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public int GetTabStop()
	{
		return tabStop;
	}

	public void SetTabStop(int value)
	{
		tabStop = value;
	}

	/// <summary>
	/// Skips the first two characters, so the text needs at least two. Digits and dots collect in a
	/// buffer and each letter applies it; other characters are ignored, and trailing digits with no
	/// letter are dropped. E.g. "TY1o0n2t" sets ordinal 1, count 0 and tab stop 2. Always returns
	/// 0.
	/// </summary>
	public override int IndexOf(string badCommandParts)
	{
		badCommandParts = badCommandParts.Substring(2);
		StringBuilder stringBuilder = new StringBuilder();
		char[] chars = badCommandParts.ToCharArray();
		foreach (char ch in chars)
		{
			if (char.IsLetter(ch))
			{
				ApplyValue(ch, stringBuilder);
				stringBuilder = new StringBuilder();
			}
			else if (char.IsDigit(ch) || ch == '.')
			{
				stringBuilder.Append(ch);
			}
		}
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// Values other than 0 and 1, including the unset -1, leave the geometry and the enabled
		// flag untouched.
		if (ordinal == 1 || ordinal == 0)
		{
			if (ordinal == 0)
			{
				state.GetGeometry().__nec9a41b9e83007c2f799e7e9(true);
			}
			else
			{
				state.GetGeometry().__nec9a41b9e83007c2f799e7e9(false);
			}
		}
		if (count == 1 || count == 0)
		{
			if (count == 0)
			{
				state.SetEnabled2(true);
			}
			else
			{
				state.SetEnabled2(false);
			}
		}
		// Only 0 through 4 are passed on as AlignmentKind3.
		if (tabStop >= 0 && tabStop <= 4)
		{
			state.GetGeometry().__n8c1313574690d9d24a421458((AlignmentKind3)tabStop);
		}
	}

	private void ApplyValue(char letter, StringBuilder intBuilder)
	{
		// A letter with no digits before it only matters for T, which sets tab stop 0.
		if (intBuilder.Length == 0)
		{
			if (letter == 'T' || letter == 't')
			{
				tabStop = 0;
			}
			return;
		}
		if (letter == 'O' || letter == 'o')
		{
			// int.Parse throws FormatException when the buffer holds a dot.
			ordinal = int.Parse(intBuilder.ToString());
		}
		else if (letter == 'N' || letter == 'n')
		{
			count = int.Parse(intBuilder.ToString());
		}
		else if (letter == 'T' || letter == 't')
		{
			tabStop = int.Parse(intBuilder.ToString());
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
		stringBuilder.Append("TY;");
		if (ordinal != -1)
		{
			stringBuilder.Append(ordinal);
			stringBuilder.Append('o');
		}
		if (count != -1)
		{
			stringBuilder.Append(count);
			stringBuilder.Append('n');
		}
		if (tabStop != -1)
		{
			stringBuilder.Append(tabStop);
			stringBuilder.Append('t');
		}
		// The last character is upper-cased, e.g. ordinal 1 and count 0 give "TY;1o0N" after the
		// separator; with nothing set, the last character is ';' and stays as it is.
		char last = stringBuilder[stringBuilder.Length - 1];
		stringBuilder.Replace(last, char.ToUpper(last), stringBuilder.Length - 1, 1);
		return stringBuilder.ToString();
	}
}
