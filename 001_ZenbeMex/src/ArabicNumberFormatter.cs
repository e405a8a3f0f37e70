/*
 * Formats and parses decimal labels for the Arabic number style. It recognises one fixed "none"
 * label, turns a numeric label into the next number, splits a label into the pieces its pattern
 * matches, and builds a sequence of characters joined by a fixed separator.
 */
using System;
using System.Text.RegularExpressions;
using ZenbeMex;

internal sealed class ArabicNumberFormatter : NumberFormatterBase
{
	private readonly Regex labelPattern;

	internal ArabicNumberFormatter() : base(false, true, NumberStyle.Arabic)
	{
		labelPattern = new Regex(StringTable.cgza(1247392838), RegexOptions.Compiled);
	}

	internal override bool IsNoneLabel(string label)
	{
		return label == StringTable.cgza(1247029289);
	}

	internal override string Increment(string label)
	{
		// ParseIntOrMin signals failure with int.MinValue, so a non-numeric label yields an empty
		// string; "7" gives "8".
		int num = FormatHelper.ParseIntOrMin(label);
		if (num != int.MinValue)
		{
			return (num + 1).ToString();
		}
		return string.Empty;
	}

	internal override NamedValues TryParseLabel(string label)
	{
		if (string.IsNullOrEmpty(label))
		{
			return null;
		}
		// A label starting with '0' is refused, so "01." never parses.
		if (label[0] == '0')
		{
			return null;
		}
		Match match = null;
		global::System.Collections.Generic.List<string> parts = new global::System.Collections.Generic.List<string>();
		int consumed = 0;
		string input = label;
		char lastChar = '\0';
		// Each pass keeps the match, dropping its last character unless dwli accepts it, adds the
		// match length to consumed and strips that many characters from the front of input; it
		// ends on no match or when dwld holds for the match.
		while (true)
		{
			match = labelPattern.Match(input);
			if (!match.Success)
			{
				break;
			}
			lastChar = match.Value[match.Value.Length - 1];
			string item = (StringHelper.dwli(lastChar) ? match.Value : match.Value.Substring(0, match.Value.Length - 1));
			parts.Add(item);
			consumed += match.Value.Length;
			input = input.Remove(0, match.Length);
			if (StringHelper.dwld(match.Value, StringTable.cgza(1247032340), true))
			{
				break;
			}
		}
		if (parts.Count == 0)
		{
			return null;
		}
		// Unless bsnf() holds, the last matched piece must end in '.'.
		if (!bsnf() && lastChar != '.')
		{
			return null;
		}
		string[] array = new string[parts.Count];
		for (int i = 0; i < parts.Count; i++)
		{
			array[i] = parts[i];
		}
		return new NamedValues(array, label.Substring(0, consumed).Trim());
	}

	internal override string BuildCharSequence(int count)
	{
		string text = string.Empty;
		// The bound is inclusive: count 2 appends the characters with codes 0, 1 and 2, each
		// followed by the same table string.
		for (int i = 0; i <= count; i++)
		{
			text = string.Concat(text, Convert.ToChar(i), StringTable.cgza(1247084107));
		}
		return text;
	}
}
