/*
 * Reads hyphenation pattern lines into lookup tables and computes a break score for each character
 * of a word. The constructor fills a plain table and a compound table, settles the minimum letter
 * counts, and builds three Settings objects that share both tables. Hyphenate scans text for its
 * first word or for every word, and each word goes to ComputeHyphenation. That method splits the
 * word on odd compound scores, scores each part from the plain table, then clears points near the
 * ends or beside no-hyphen characters. Results come back as Jma objects pairing the text with its
 * scores.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Hyphenation patterns read from a pattern file, with the settings that limit where words may break.
/// </summary>
internal sealed class HyphenationDictionary
{
	/// <summary>
	/// Made by the private constructor, so its tables and settings stay null; IsEmpty recognises it
	/// by reference only.
	/// </summary>
	internal static readonly HyphenationDictionary Empty = new HyphenationDictionary();

	private static readonly char[] Digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

	/// <summary>
	/// If the file has the line that starts a second level, this takes the patterns read before
	/// that line; otherwise the constructor fills it with a fixed set.
	/// </summary>
	private readonly Dictionary<string, string> compoundPatterns;
	private readonly char[] noHyphenChars;
	private readonly int leftHyphenMin;
	private readonly int rightHyphenMin;
	private readonly int compoundLeftHyphenMin;
	private readonly int compoundRightHyphenMin;
	/// <summary>
	/// All three share the same two tables; only defaultSettings carries the file's minimums and
	/// no-hyphen characters, the other two use fixed minimums.
	/// </summary>
	private readonly Settings defaultSettings;
	private readonly Settings wordRunSettings;
	private readonly Settings firstWordSettings;
	internal readonly Encoding TextEncoding;
	private readonly Dictionary<string, string> patterns = new Dictionary<string, string>();

	internal HyphenationDictionary(string[] lines, Encoding encoding)
		: this(lines, encoding, null)
	{
	}

	internal HyphenationDictionary(string[] lines, Encoding encoding, ZenbeMex.IWarningCallback warningCallback)
	{
		TextEncoding = encoding;
		StringBuilder keyBuilder = new StringBuilder();
		bool duplicateWarned = false;
		bool hasNextLevel = false;

		foreach (string line in lines)
		{
			// Lines with either of two prefixes are skipped, and the four numeric settings are
			// read here; a repeated setting overwrites the earlier value.
			if (line.StartsWith(iEb.i(-612978616), StringComparison.Ordinal)
				|| line.StartsWith(iEb.i(-612920754), StringComparison.Ordinal)
				|| TryReadSetting(line, iEb.i(-613162645), ref leftHyphenMin)
				|| TryReadSetting(line, iEb.i(-613162657), ref rightHyphenMin)
				|| TryReadSetting(line, iEb.i(-613162686), ref compoundLeftHyphenMin)
				|| TryReadSetting(line, iEb.i(-613162834), ref compoundRightHyphenMin))
			{
				continue;
			}

			if (line.StartsWith(iEb.i(-613162867), StringComparison.Ordinal))
			{
				if (hasNextLevel)
				{
					throw new ArgumentException(iEb.i(-613162755));
				}
				// Everything read so far becomes the compound table and later pattern lines go
				// into a fresh one; a second such line throws.
				compoundPatterns = patterns;
				patterns = new Dictionary<string, string>();
				hasNextLevel = true;
			}
			else if (line.StartsWith(iEb.i(-613162795), StringComparison.Ordinal))
			{
				// Skips the 8-character keyword, then keeps the first character of each
				// comma-separated item after leading spaces or tabs; an empty item makes the [0]
				// index throw.
				string list = line.Substring(8).Trim(' ', '\t');
				string[] items = list.Split(',');
				noHyphenChars = new char[items.Length];
				for (int i = 0; i < items.Length; i++)
				{
					noHyphenChars[i] = items[i].TrimStart(' ', '\t')[0];
				}
			}
			else if (!line.Contains(iEb.i(-612900202)))
			{
				// Keys are the line with its digits removed, and the value is the full line; only
				// the first line for a key is kept, and duplicates raise at most one warning per
				// dictionary.
				string key = StripDigits(line, keyBuilder);
				if (patterns.ContainsKey(key))
				{
					if (!duplicateWarned && warningCallback != null)
					{
						warningCallback.Warning(Vpa.a(iEb.i(-613162814), null));
						duplicateWarned = true;
					}
				}
				else
				{
					patterns.Add(key, line);
				}
			}
		}

		// Compound minimums still at zero copy the plain ones before those get their default of 2,
		// so an unset plain minimum leaves the compound one at 0. Any no-hyphen list read from the
		// file is replaced here.
		if (!hasNextLevel)
		{
			compoundPatterns = new Dictionary<string, string>();
			if (compoundLeftHyphenMin == 0)
			{
				compoundLeftHyphenMin = leftHyphenMin > 0 ? leftHyphenMin : 0;
			}
			if (compoundRightHyphenMin == 0)
			{
				compoundRightHyphenMin = rightHyphenMin > 0 ? rightHyphenMin : 0;
			}

			bool isUtf8 = encoding.Equals(Encoding.UTF8);
			// UTF-8 adds the en dash and right single quotation mark to the apostrophe and hyphen,
			// each with its own compound entry.
			noHyphenChars = isUtf8 ? new char[4] : new char[2];
			noHyphenChars[0] = '\'';
			noHyphenChars[1] = '-';
			compoundPatterns.Add(iEb.i(-612971227), iEb.i(-613158979));
			compoundPatterns.Add(iEb.i(-612994413), iEb.i(-613158985));
			if (isUtf8)
			{
				noHyphenChars[2] = '\u2013';
				noHyphenChars[3] = '\u2019';
				compoundPatterns.Add('\u2013'.ToString(), string.Format(iEb.i(-613159007), '\u2013'));
				compoundPatterns.Add('\u2019'.ToString(), string.Format(iEb.i(-613159007), '\u2019'));
			}
		}

		if (leftHyphenMin == 0)
		{
			leftHyphenMin = 2;
		}
		if (rightHyphenMin == 0)
		{
			rightHyphenMin = 2;
		}

		defaultSettings = new Settings(patterns, compoundPatterns, leftHyphenMin, rightHyphenMin, compoundLeftHyphenMin, compoundRightHyphenMin, noHyphenChars);
		wordRunSettings = new Settings(patterns, compoundPatterns, 2, 3, 2, 2, null);
		firstWordSettings = new Settings(patterns, compoundPatterns, 2, 2, 2, 2, null);
	}

	private HyphenationDictionary()
	{
	}

	internal bool IsEmpty
	{
		get { return this == Empty; }
	}

	internal Jma Hyphenate(string text, bool allWords, bool skipUpperCase)
	{
		if (allWords)
		{
			return HyphenateAllWords(text, skipUpperCase);
		}
		return HyphenateFirstWord(text, skipUpperCase);
	}

	/// <summary>
	/// Takes the first run of letters and apostrophes; start counts the characters skipped before
	/// it so the scores land at their text positions. For "  don't go", start is 2 and the word is
	/// don't; text with no letters leaves every point 0.
	/// </summary>
	private Jma HyphenateFirstWord(string text, bool skipUpperCase)
	{
		int[] points = new int[text.Length];
		StringBuilder word = new StringBuilder(text.Length);
		int start = 0;
		bool inWord = false;
		foreach (char ch in text)
		{
			if (char.IsLetter(ch) || ch == '\'')
			{
				word.Append(ch);
				inWord = true;
			}
			else
			{
				if (inWord)
				{
					break;
				}
				start++;
			}
		}
		HyphenateWord(word, firstWordSettings, points, start, skipUpperCase);
		return new Jma(text, points);
	}

	/// <summary>
	/// Only letters form words here, so an apostrophe or digit ends one; each run is scored when a
	/// non-letter or the last character is reached, and empty runs are skipped by HyphenateWord.
	/// </summary>
	private Jma HyphenateAllWords(string text, bool skipUpperCase)
	{
		StringBuilder word = new StringBuilder();
		int[] points = new int[text.Length];
		int start = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			bool isLetter = char.IsLetter(ch);
			if (isLetter)
			{
				if (word.Length == 0)
				{
					start = i;
				}
				word.Append(ch);
			}
			if (!isLetter || i == text.Length - 1)
			{
				HyphenateWord(word, wordRunSettings, points, start, skipUpperCase);
				word.Length = 0;
			}
		}
		return new Jma(text, points);
	}

	/// <summary>
	/// An all-uppercase word is left unscored when skipUpperCase is set, and any word that is not
	/// all lowercase is lowercased before lookup. The scores are copied into points from offset,
	/// matching the word's place in the text.
	/// </summary>
	private static void HyphenateWord(StringBuilder word, Settings settings, int[] points, int offset, bool skipUpperCase)
	{
		if (word.Length == 0)
		{
			return;
		}

		bool allLower = true;
		bool allUpper = true;
		for (int i = 0; i < word.Length; i++)
		{
			allLower = allLower && char.IsLower(word[i]);
			allUpper = allUpper && char.IsUpper(word[i]);
		}
		if (skipUpperCase && allUpper)
		{
			return;
		}

		string text = word.ToString();
		if (!allLower)
		{
			text = text.ToLower();
		}

		Jma result = ComputeHyphenation(text, settings);
		int index = offset;
		foreach (int point in result.d())
		{
			points[index++] = point;
		}
	}

	/// <summary>
	/// Only this entry point uses the file's own minimums and no-hyphen characters.
	/// </summary>
	internal Jma GetHyphenation(string word)
	{
		return ComputeHyphenation(word, defaultSettings);
	}

	private static Jma ComputeHyphenation(string word, Settings settings)
	{
		// Treats the whole word as both first and last part, so its own ends are trimmed below by
		// LeftHyphenMin and RightHyphenMin rather than by the compound minimums.
		int[] points = ComputeCompoundPoints(word, settings, true, true);

		// For an 8-letter word with minimums 2 and 2, index 0 and indexes 6 and 7 are cleared.
		for (int i = 0; i < settings.LeftHyphenMin - 1 && i < points.Length; i++)
		{
			points[i] = 0;
		}

		int tailStart = word.Length - settings.RightHyphenMin;
		for (int i = tailStart > 0 ? tailStart : 0; i < word.Length; i++)
		{
			points[i] = 0;
		}

		// Each no-hyphen character clears its own point and the one before it, at every
		// occurrence.
		if (settings.NoHyphenChars != null)
		{
			foreach (char ch in settings.NoHyphenChars)
			{
				int index = word.IndexOf(ch);
				while (index >= 0)
				{
					points[index] = 0;
					if (index > 0)
					{
						points[index - 1] = 0;
					}
					index = word.IndexOf(ch, index + 1);
				}
			}
		}
		return new Jma(word, points);
	}

	/// <summary>
	/// Looks up every substring of the framed word; substrings from the first position need at
	/// least two characters. Each digit in a matched line is placed by subtracting the count of
	/// digits seen so far from its index, and the highest digit wins. Example: line a1b matched at
	/// framed position p gives index 1, count 1, target p, so values[p-1] may rise to 1.
	/// </summary>
	private static int[] ApplyPatterns(string word, Dictionary<string, string> patternTable)
	{
		string framed = string.Format(iEb.i(-613159011), word);
		int[] values = new int[word.Length];
		for (int start = 0; start < framed.Length - 1; start++)
		{
			for (int length = start == 0 ? 2 : 1; length <= framed.Length - start; length++)
			{
				string key = framed.Substring(start, length);
				if (patternTable.ContainsKey(key))
				{
					string pattern = sh.a<string, string>(patternTable, key);
					int position = framed.IndexOf(key, 0, StringComparison.Ordinal);
					while (position != -1)
					{
						int digit = pattern.IndexOfAny(Digits, 0);
						int digitCount = 0;
						while (digit != -1)
						{
							digitCount++;
							int target = position + digit - digitCount;
							if (target > 0)
							{
								int value = pattern[digit] - '0';
								if (values[target - 1] < value)
								{
									values[target - 1] = value;
								}
							}
							else
							{
								digit = 1;
							}
							digit = pattern.IndexOfAny(Digits, digit + 1);
						}
						position = framed.IndexOf(key, position + 1, StringComparison.Ordinal);
					}
				}
			}
		}
		return values;
	}

	/// <summary>
	/// An odd compound score marks a split, except on the last character. Each part of two or more
	/// characters is scored recursively and its values overwrite the compound scores for its
	/// letters, while the odd value at the split stays. A word with no split falls through to
	/// ComputeSimplePoints; isFirst and isLast mark which part edges are real word ends.
	/// </summary>
	private static int[] ComputeCompoundPoints(string word, Settings settings, bool isFirst, bool isLast)
	{
		int partStart = 0;
		bool split = false;
		StringBuilder part = new StringBuilder();
		int[] values = ApplyPatterns(word, settings.CompoundPatterns);

		for (int i = 0; i < values.Length; i++)
		{
			part.Append(word[i]);
			if (values[i] % 2 == 1)
			{
				if (i == values.Length - 1)
				{
					break;
				}
				string text = part.ToString();
				if (text.Length > 1)
				{
					int[] partValues = ComputeCompoundPoints(text, settings, isFirst && partStart == 0, false);
					for (int j = partStart; j < i; j++)
					{
						values[j] = partValues[j - partStart];
					}
				}
				part.Length = 0;
				isFirst = false;
				split = true;
				partStart = i + 1;
			}
		}

		if (!split)
		{
			return ComputeSimplePoints(word, settings, isFirst, isLast);
		}

		string rest = part.ToString();
		if (rest.Length > 1)
		{
			int[] restValues = ComputeCompoundPoints(rest, settings, false, isLast);
			for (int j = partStart; j < values.Length - 1; j++)
			{
				values[j] = restValues[j - partStart];
			}
		}
		return values;
	}

	/// <summary>
	/// Edges that are not real word ends lose their first CompoundLeftHyphenMin-1 points and their
	/// points from Length-CompoundRightHyphenMin on; real ends are trimmed in ComputeHyphenation.
	/// </summary>
	private static int[] ComputeSimplePoints(string word, Settings settings, bool isFirst, bool isLast)
	{
		int leftMin = settings.CompoundLeftHyphenMin;
		int rightMin = settings.CompoundRightHyphenMin;
		int[] values = ApplyPatterns(word, settings.Patterns);

		if (!isFirst)
		{
			for (int i = 0; i < leftMin - 1 && i < values.Length; i++)
			{
				values[i] = 0;
			}
		}

		if (!isLast)
		{
			int tailStart = word.Length - rightMin;
			for (int i = tailStart > 0 ? tailStart : 0; i < word.Length; i++)
			{
				values[i] = 0;
			}
		}
		return values;
	}

	/// <summary>
	/// Stores whatever Tf.V returns for the text after the keyword and reports the line as
	/// consumed.
	/// </summary>
	private static bool TryReadSetting(string line, string keyword, ref int value)
	{
		if (line.StartsWith(keyword, StringComparison.Ordinal))
		{
			value = Tf.V(line.Substring(keyword.Length));
			return true;
		}
		return false;
	}

	private static string StripDigits(string line, StringBuilder builder)
	{
		builder.Length = 0;
		foreach (char ch in line)
		{
			if (ch < '0' || ch > '9')
			{
				builder.Append(ch);
			}
		}
		return builder.ToString();
	}

	/// <summary>
	/// Read-only bundle; the three instances hold references to the same two dictionaries.
	/// </summary>
	private sealed class Settings
	{
		internal Settings(Dictionary<string, string> patterns, Dictionary<string, string> compoundPatterns, int leftHyphenMin, int rightHyphenMin, int compoundLeftHyphenMin, int compoundRightHyphenMin, char[] noHyphenChars)
		{
			Patterns = patterns;
			CompoundPatterns = compoundPatterns;
			LeftHyphenMin = leftHyphenMin;
			RightHyphenMin = rightHyphenMin;
			CompoundLeftHyphenMin = compoundLeftHyphenMin;
			CompoundRightHyphenMin = compoundRightHyphenMin;
			NoHyphenChars = noHyphenChars;
		}

		internal Dictionary<string, string> CompoundPatterns { get; }

		internal Dictionary<string, string> Patterns { get; }

		internal int LeftHyphenMin { get; }

		internal int RightHyphenMin { get; }

		internal int CompoundLeftHyphenMin { get; }

		internal int CompoundRightHyphenMin { get; }

		internal char[] NoHyphenChars { get; }
	}
}
