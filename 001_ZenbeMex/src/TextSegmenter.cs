internal sealed partial class TextSegmenter
{
	private readonly TextSegmenter.BreakProfile defaultProfile;

	private readonly TextSegmenter.BreakProfile allWordsProfile;

	private readonly TextSegmenter.BreakProfile singleWordProfile;

	internal readonly System.Text.Encoding TextEncoding;

	internal TextSegmenter(string[] lines, System.Text.Encoding encoding) : this(lines, encoding, (ZenbeMex.IWarningCallback)null)
	{
	}

	/// <summary>
	/// Parses pattern lines in one pass. Lines with two prefixes are skipped, setting lines fill
	/// the limits, and a level marker splits patterns into two tables. Every other line becomes a
	/// pattern keyed by its text without digits. Missing values then get defaults, and three
	/// profiles are built over the same tables.
	/// </summary>
	internal TextSegmenter(string[] lines, System.Text.Encoding encoding, ZenbeMex.IWarningCallback warningCallback)
	{
		int leftMin = 0;

		System.Collections.Generic.Dictionary<string, string> patterns, firstLevelPatterns;

		char[] noBreakChars = null;

		int maxLength = 0;

		int rightMin = 0;

		int compoundLeftMin = 0;

		int compoundRightMin = 0;

		int firstLevelMaxLength = 0;

		patterns = new System.Collections.Generic.Dictionary<string, string>();

		firstLevelPatterns = new System.Collections.Generic.Dictionary<string, string>();

		TextEncoding = encoding;

		bool hasNextLevel;

		string[] parts;

		bool warned = false;

		System.Text.StringBuilder buffer = new System.Text.StringBuilder();

		hasNextLevel = false;

		foreach (string line in lines)
		{
			if (line.StartsWith(StringTable.cgza(1247031633), System.StringComparison.Ordinal))
				continue;

			if (line.StartsWith(StringTable.cgza(1247086518), System.StringComparison.Ordinal))
				continue;

			// Each setting matches by ordinal prefix, and the rest of the line is parsed as an
			// integer; a later line with the same prefix overwrites the earlier value.
			if (TryParseSetting(line, StringTable.cgza(1246953407), ref leftMin))
				continue;

			if (TryParseSetting(line, StringTable.cgza(1246953379), ref rightMin))
				continue;

			if (TryParseSetting(line, StringTable.cgza(1246953366), ref compoundLeftMin))
				continue;

			if (TryParseSetting(line, StringTable.cgza(1246953330), ref compoundRightMin))
				continue;

			// The marker closes the first level: the patterns so far and their longest key move to
			// the first-level table, and collection restarts in a fresh table.
			if (line.StartsWith(StringTable.cgza(1246953309), System.StringComparison.Ordinal))
			{
				if (hasNextLevel)
				{
					// A second marker is rejected, so at most two levels exist.
					throw new System.ArgumentException(StringTable.cgza(1246953293));
				}
				firstLevelPatterns = patterns;
				firstLevelMaxLength = maxLength;
				patterns = new System.Collections.Generic.Dictionary<string, string>();
				maxLength = 0;
				hasNextLevel = true;
			}
			else
			{
				if (line.StartsWith(StringTable.cgza(1246953253), System.StringComparison.Ordinal))
				{
					// Drops the first eight characters, trims spaces and tabs, and splits on
					// commas. Each entry contributes its first non-blank character, so " a, b"
					// yields 'a' and 'b', and an entry that is blank after trimming throws.
					parts = line.Substring(8).Trim(new char[] { ' ', '\t' }).Split(new char[] { ',' });
					noBreakChars = new char[parts.Length];
					for (int partIndex = 0; partIndex < parts.Length; partIndex++)
					{
						noBreakChars[partIndex] = parts[partIndex].TrimStart(new char[] { ' ', '\t' })[0];
					}
				}
				else
				{
					if (line.Contains(StringTable.cgza(1247108831)))
					{
						continue;
					}

					// The key is the line without digits; for example, "a1b2c" gives the key
					// "abc", and the full line is stored as the value.
					string key = StripDigits(line, buffer);
					// A duplicate key keeps the first line. The warning is sent at most once per
					// constructor call, and only when a callback was given.
					if (patterns.ContainsKey(key))
					{
						if (!warned && warningCallback != null)
						{
							warningCallback.Warning(WarningMessages.CreateWarning(StringTable.cgza(1246953238), (object)null));
							warned = true;
						}
					}
					else
					{
						patterns.Add(key, line);
						if (maxLength < key.Length)
						{
							maxLength = key.Length;
						}
					}
				}
			}
		}
		// Without a marker, the first-level table gets built-in entries, and the no-break list is
		// replaced, overwriting any list parsed from the lines.
		if (!hasNextLevel)
		{
			firstLevelPatterns = new System.Collections.Generic.Dictionary<string, string>();

			// Unset compound limits copy the plain limits before those get their defaults. With no
			// limit lines at all, both compound limits stay 0 while leftMin and rightMin become 2.
			if (compoundLeftMin == 0)
			{
				compoundLeftMin = (leftMin > 0) ? leftMin : 0;
			}
			if (compoundRightMin == 0)
			{
				compoundRightMin = (rightMin > 0) ? rightMin : 0;
			}
			// Under UTF-8, the en dash and right single quote join both the no-break list and the
			// first-level table; other encodings get only the apostrophe and hyphen.
			bool isUtf8 = encoding.Equals(System.Text.Encoding.UTF8);
			noBreakChars = (isUtf8 ? new char[4] : new char[2]);
			noBreakChars[0] = '\'';
			noBreakChars[1] = '-';
			firstLevelPatterns.Add(StringTable.cgza(1247037317), StringTable.cgza(1246953101));
			firstLevelPatterns.Add(StringTable.cgza(1247082951), StringTable.cgza(1246953083));
			firstLevelMaxLength = 1;
			if (isUtf8)
			{
				noBreakChars[2] = '\u2013';
				noBreakChars[3] = '\u2019';
				firstLevelPatterns.Add('\u2013'.ToString(), string.Format(StringTable.cgza(1246953073), '\u2013'));
				firstLevelPatterns.Add('\u2019'.ToString(), string.Format(StringTable.cgza(1246953073), '\u2019'));
			}
		}
		// Zero, whether unset or given as 0, means the default of 2.
		if (leftMin == 0)
		{
			leftMin = 2;
		}
		if (rightMin == 0)
		{
			rightMin = 2;
		}
		this.defaultProfile = new TextSegmenter.BreakProfile(patterns, firstLevelPatterns, leftMin, rightMin, compoundLeftMin, compoundRightMin, noBreakChars, maxLength, firstLevelMaxLength);
		// These two profiles ignore the parsed limits and no-break list in favour of fixed limits,
		// yet share the same pattern tables and key lengths.
		this.allWordsProfile = new TextSegmenter.BreakProfile(patterns, firstLevelPatterns, 2, 3, 2, 2, null, maxLength, firstLevelMaxLength);
		this.singleWordProfile = new TextSegmenter.BreakProfile(patterns, firstLevelPatterns, 2, 2, 2, 2, null, maxLength, firstLevelMaxLength);
	}

	private TextSegmenter()
	{
	}

	/// <summary>
	/// Built by the parameterless constructor, which sets no profiles or encoding; IsDefault
	/// compares references with this instance.
	/// </summary>
	internal static readonly TextSegmenter Default = new TextSegmenter();

	private static readonly char[] Digits = new char[]
	{
		'0',
		'1',
		'2',
		'3',
		'4',
		'5',
		'6',
		'7',
		'8',
		'9'
	};

	internal bool IsDefault()
	{
		return this == TextSegmenter.Default;
	}

	internal oxq Tokenize(string text, bool allWords, bool skipAllCaps)
	{
		if (allWords)
		{
			return this.TokenizeAllWords(text, skipAllCaps);
		}
		return this.TokenizeFirstWord(text, skipAllCaps);
	}

	/// <summary>
	/// Collects the first run of letters and apostrophes, counting the other characters before it
	/// as its offset, and stops at the first non-letter after it. For "  it's ok" the word is
	/// "it's" at offset 2, and all other break values stay 0.
	/// </summary>
	private oxq TokenizeFirstWord(string text, bool skipAllCaps)
	{
		int index, offset;

		char current;

		int[] breaks = new int[text.Length];

		System.Text.StringBuilder word = new System.Text.StringBuilder(text.Length);

		offset = 0;

		bool inWord = false;

		string source = text;

		for (index = 0; index < source.Length; index++)
		{
			current = source[index];

			if (char.IsLetter(current) || current == '\'')
			{
				word.Append(current);
				inWord = true;
			}
			else
			{
				if (inWord)
				{
					break;
				}
				offset++;
			}
		}
		ApplyWordBreaks(word, this.singleWordProfile, breaks, offset, skipAllCaps);
		return new oxq(text, breaks);
	}

	/// <summary>
	/// Only letters form words here, so an apostrophe ends a word. A run is flushed at each
	/// non-letter, or at the final character after it is appended: "ab cd" flushes "ab" from 0 at
	/// index 2 and "cd" from 3 at index 4.
	/// </summary>
	private oxq TokenizeAllWords(string text, bool skipAllCaps)
	{
		System.Text.StringBuilder word = new System.Text.StringBuilder();

		int[] breaks = new int[text.Length];

		int wordStart = 0;

		for (int index = 0; index < text.Length; index++)
		{
			char current = text[index];

			bool isLetter = char.IsLetter(current);

			if (isLetter)
			{
				if (word.Length == 0)
				{
					wordStart = index;
				}
				word.Append(current);
			}
			if (!isLetter || index == text.Length - 1)
			{
				ApplyWordBreaks(word, this.allWordsProfile, breaks, wordStart, skipAllCaps);
				word.Length = 0;
			}
		}
		return new oxq(text, breaks);
	}

	/// <summary>
	/// Writes one word's segmentation into breaks from start onward. Mixed-case words are
	/// lowercased first, and with skipAllCaps an all-uppercase word is left unbroken.
	/// </summary>
	private static void ApplyWordBreaks(System.Text.StringBuilder word, TextSegmenter.BreakProfile profile, int[] breaks, int start, bool skipAllCaps)
	{
		if (word.Length == 0)
		{
			return;
		}

		int index;

		bool allLower = true;

		bool allUpper = true;

		for (index = 0; index < word.Length; index++)
		{
			allLower &= char.IsLower(word[index]);
			allUpper &= char.IsUpper(word[index]);
		}

		if (skipAllCaps & allUpper)
		{
			return;
		}

		string text = word.ToString();

		if (!allLower)
		{
			text = text.ToLower();
		}

		oxq result = SegmentWithProfile(text, profile);

		int position = start;

		foreach (int value in result.dgpf())
		{
			breaks[position++] = value;
		}
	}


	internal oxq Segment(string text)
	{
		return SegmentWithProfile(text, this.defaultProfile);
	}

	/// <summary>
	/// Clears positions from the raw breaks: the first profile.bwix()-1, the last profile.bwiy(),
	/// and each no-break character with the one before it. With bwix 2, bwiy 2 and a six-letter
	/// word, positions 0, 4 and 5 end at 0.
	/// </summary>
	private static oxq SegmentWithProfile(string word, TextSegmenter.BreakProfile profile)
	{
		int[] breaks = ComputeBreaks(word, profile, true, true);

		int position;
		for (int index = 0; index < profile.bwix() - 1 && index < breaks.Length; index++)
		{
			breaks[index] = 0;
		}
		int tailStart = word.Length - profile.bwiy();

		for (int index = (tailStart > 0) ? tailStart : 0; index < word.Length; index++)
		{
			breaks[index] = 0;
		}
		if (profile.bwjb() != null)
		{
			char[] noBreakChars = profile.bwjb();

			for (int charIndex = 0; charIndex < noBreakChars.Length; charIndex++)
			{
				char noBreak = noBreakChars[charIndex];
				position = word.IndexOf(noBreak);
				while (position >= 0)
				{
					breaks[position] = 0;
					if (position > 0)
					{
						breaks[position - 1] = 0;
					}
					position = word.IndexOf(noBreak, position + 1);
				}
			}
		}
		return new oxq(word, breaks);
	}


	/// <summary>
	/// An odd value from bwik marks a split point. The pieces before each split and after the last
	/// one are recomputed recursively; only the first piece keeps atStart, and only the last keeps
	/// atEnd. Without any split, the word falls to ComputeSimpleBreaks.
	/// </summary>
	private static int[] ComputeBreaks(string word, TextSegmenter.BreakProfile profile, bool atStart, bool atEnd)
	{
		int index;

		int[] breaks;

		int segmentStart = 0;

		string segment;

		System.Text.StringBuilder current;

		bool split = false;

		current = new System.Text.StringBuilder();

		breaks = bwik(word, profile.bwiv(), profile.bwjd());

		for (index = 0; index < breaks.Length; index++)
		{
			current.Append(word[index]);

			if (breaks[index] % 2 == 1)
			{
				// An odd value at the last position is not a split, so every piece is shorter than
				// word and the recursion ends.
				if (index == breaks.Length - 1)
				{
					break;
				}
				segment = current.ToString();
				if (segment.Length > 1)
				{
					int[] inner = ComputeBreaks(segment, profile, atStart && segmentStart == 0, false);
					// Copies up to, but not including, the split position, so its odd value
					// survives.
					for (int i = segmentStart; i < index; i++)
					{
						breaks[i] = inner[i - segmentStart];
					}
				}
				current.Length = 0;
				atStart = false;
				split = true;
				segmentStart = index + 1;
			}
		}

		if (!split)
		{
			return ComputeSimpleBreaks(word, profile, atStart, atEnd);
		}
		segment = current.ToString();
		if (segment.Length > 1)
		{
			int[] tail = ComputeBreaks(segment, profile, false, atEnd);
			for (int j = segmentStart; j < breaks.Length - 1; j++)
			{
				breaks[j] = tail[j - segmentStart];
			}
		}
		return breaks;
	}

	/// <summary>
	/// Clears the first bwiz()-1 positions unless the piece starts the word, and the last bwja()
	/// positions unless it ends it. For a five-character middle piece with limits 2 and 2,
	/// positions 0, 3 and 4 are cleared.
	/// </summary>
	private static int[] ComputeSimpleBreaks(string word, TextSegmenter.BreakProfile profile, bool atStart, bool atEnd)
	{
		int index;

		int[] breaks;

		int tailIndex, tailStart;

		int leftMin = profile.bwiz();

		int rightMin = profile.bwja();

		breaks = bwik(word, profile.bwiw(), profile.bwjc());
		if (!atStart)
		{
			for (index = 0; index < leftMin - 1 && index < breaks.Length; index++)
			{
				breaks[index] = 0;
			}
		}
		if (!atEnd)
		{
			tailStart = word.Length - rightMin;
			for (tailIndex = ((tailStart > 0) ? tailStart : 0); tailIndex < word.Length; tailIndex++)
			{
				breaks[tailIndex] = 0;
			}
		}

		return breaks;
	}

	private static bool TryParseSetting(string line, string prefix, ref int value)
	{
		if (line.StartsWith(prefix, System.StringComparison.Ordinal))
		{
			value = FormatHelper.ParseIntInvariant(line.Substring(prefix.Length));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Removes ASCII digits only, reusing the caller's buffer after resetting it.
	/// </summary>
	private static string StripDigits(string line, System.Text.StringBuilder buffer)
	{
		buffer.Length = 0;
		foreach (char c in line)
		{
			if (c < '0' || c > '9')
			{
				buffer.Append(c);
			}
		}
		return buffer.ToString();
	}

	private sealed partial class BreakProfile
	{
		private readonly System.Collections.Generic.Dictionary<string, string> firstLevelPatterns;

		private readonly System.Collections.Generic.Dictionary<string, string> patterns;

		private readonly int leftMin;

		private readonly int rightMin;

		private readonly int compoundLeftMin;

		private readonly int compoundRightMin;

		private readonly char[] noBreakChars;

		private readonly int maxLength;

		private readonly int firstLevelMaxLength;

		internal BreakProfile(System.Collections.Generic.Dictionary<string, string> patterns, System.Collections.Generic.Dictionary<string, string> firstLevelPatterns, int leftMin, int rightMin, int compoundLeftMin, int compoundRightMin, char[] noBreakChars, int maxLength, int firstLevelMaxLength)
		{
			this.patterns = patterns;

			this.firstLevelPatterns = firstLevelPatterns;

			this.leftMin = leftMin;

			this.rightMin = rightMin;

			this.compoundLeftMin = compoundLeftMin;

			this.compoundRightMin = compoundRightMin;

			this.noBreakChars = noBreakChars;

			this.maxLength = maxLength;

			this.firstLevelMaxLength = firstLevelMaxLength;
		}
	}
}
