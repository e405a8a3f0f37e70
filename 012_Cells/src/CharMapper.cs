/*
 * Splits a string into code points, each paired with the index of its first char, and turns code
 * points back into UTF-16 chars or strings. ToCodePoints uses a regex from the string pool and
 * treats each match as a high surrogate followed by a low surrogate, copying every other char as
 * its own entry. CodePointsToString reverses this through CodePointToString and CodePointToChars.
 * One shared instance comes from GetInstance, and its regex is built once in the private
 * constructor.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class CharMapper
{
	private Regex surrogatePattern;

	private bool regexSupported;

	private static readonly CharMapper instance = new CharMapper();

	private CharMapper()
	{
		// If the regex cannot be built, regexSupported stays false and ToCodePoints emits one
		// entry per char, so surrogate pairs stay split.
		try
		{
			surrogatePattern = new Regex(StringPool.Lookup(-187840120));
			regexSupported = true;
		}
		catch
		{
			regexSupported = false;
		}
	}

	internal IndexRange2[] ToCodePoints(string text)
	{
		if (text == null || text.Length == 0)
		{
			return new IndexRange2[0];
		}
		ArrayList arrayList = new ArrayList();
		int num = 0;
		if (regexSupported)
		{
			foreach (Match item in surrogatePattern.Matches(text))
			{
				Match match = item;
				while (num < match.Index)
				{
					arrayList.Add(new IndexRange2(text[num], num));
					num++;
				}
				// Combines the pair: high 55357 and low 56832 give (61 * 1024) + 512 + 65536 =
				// 128512.
				int value = match.Value[1] - 56320 + (match.Value[0] - 55296) * 1024 + 65536;
				arrayList.Add(new IndexRange2(value, match.Index));
				// Skips both chars of the pair so the gap loop and the tail loop resume after the
				// match.
				num = match.Index + 2;
			}
		}
		for (int i = num; i < text.Length; i++)
		{
			arrayList.Add(new IndexRange2(text[i], i));
		}
		IndexRange2[] array = new IndexRange2[arrayList.Count];
		for (int num2 = 0; num2 < arrayList.Count; num2++)
		{
			array[num2] = (IndexRange2)arrayList[num2];
		}
		return array;
	}

	internal char[] CodePointToChars(int codePoint)
	{
		if (codePoint < 65536)
		{
			return new char[1] { (char)codePoint };
		}
		char[] array = new char[2];
		int num = codePoint - 65536;
		int num3 = 1024;
		// Splits the offset above 65536 into a high and a low 10-bit part: 128512 leaves 62976, so
		// 61 + 55296 = 55357 and 512 + 56320 = 56832.
		array[0] = (char)(num / num3 + 55296);
		array[1] = (char)(num % num3 + 56320);
		return array;
	}

	internal string CodePointToString(int codePoint)
	{
		StringBuilder stringBuilder = new StringBuilder();
		char[] array = CodePointToChars(codePoint);
		foreach (char c in array)
		{
			stringBuilder.Append(c);
		}
		return stringBuilder.ToString();
	}

	internal string CodePointsToString(IndexRange2[] codePoints)
	{
		StringBuilder stringBuilder = new StringBuilder(codePoints.Length);
		IndexRange2[] array = codePoints;
		foreach (IndexRange2 codePoint in array)
		{
			stringBuilder.Append(CodePointToString(codePoint.Start));
		}
		return stringBuilder.ToString();
	}

	internal static CharMapper GetInstance()
	{
		return instance;
	}
}
