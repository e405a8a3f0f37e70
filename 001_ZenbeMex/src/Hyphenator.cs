/*
 * Hyphenates text using a list of pattern lines. The constructor parses the lines once into a
 * pattern and a compound-pattern dictionary, minimum lengths and characters next to which no break
 * is kept. It then builds three HyphenationRules sets that share those dictionaries and differ in
 * their minimums. GetBreaks applies the parsed settings to one word, while Hyphenate scans a text
 * for its first word or for every word and maps each word's breaks back to text positions. The
 * break search first looks for split points, recurses into each part, and falls back to plain
 * patterns when a word has no split.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;

internal sealed partial class Hyphenator
{
    /// <summary>
    /// Built by the private constructor, so its rule fields stay null; IsEmptyInstance recognises
    /// it by reference.
    /// </summary>
    internal static readonly Hyphenator Empty = new Hyphenator();
    private static readonly char[] Digits = new char[10] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
    private readonly Hyphenator.HyphenationRules defaultRules;
    private readonly Hyphenator.HyphenationRules allWordsRules;
    private readonly Hyphenator.HyphenationRules firstWordRules;
    internal readonly Encoding encoding;

    internal Hyphenator(string[] lines, Encoding encoding)
      : this(lines, encoding, (IWarningCallback)null)
    {
    }

    internal Hyphenator(string[] lines, Encoding encoding, IWarningCallback callback)
    {
        char[] noHyphenChars = (char[])null;
        int leftMin = 0;
        int rightMin = 0;
        int compoundLeftMin = 0;
        int compoundRightMin = 0;
        int compoundMaxLength = 0;
        int maxLength = 0;
        Dictionary<string, string> patterns = new Dictionary<string, string>();
        Dictionary<string, string> compoundPatterns = new Dictionary<string, string>();
        this.encoding = encoding;
        bool hasCompoundSection = false;
        bool warned = false;
        StringBuilder stringBuilder = new StringBuilder();
        foreach (string line in lines)
        {
            // Two line prefixes are skipped and four setting prefixes are consumed by
            // TryReadSetting; only lines matching none of these reach the branches below, where
            // lines containing a fixed marker text are ignored too.
            if (!line.StartsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal) && !line.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal) && (!Hyphenator.TryReadSetting(line, StringTable2.Lookup(-2076977132), ref leftMin) && !Hyphenator.TryReadSetting(line, StringTable2.Lookup(-2076977096), ref rightMin)) && (!Hyphenator.TryReadSetting(line, StringTable2.Lookup(-2076977117), ref compoundLeftMin) && !Hyphenator.TryReadSetting(line, StringTable2.Lookup(-2076977073), ref compoundRightMin)))
            {
                if (line.StartsWith(StringTable2.Lookup(-2076977046), StringComparison.Ordinal))
                {
                    if (hasCompoundSection)
                        throw new System.ArgumentException(StringTable2.Lookup(-2076976998));
                    // Patterns read before the section marker become the compound dictionary, and
                    // reading restarts with an empty one, so the marker splits the list in two; a
                    // second marker throws ArgumentException.
                    compoundPatterns = patterns;
                    compoundMaxLength = maxLength;
                    patterns = new Dictionary<string, string>();
                    maxLength = 0;
                    hasCompoundSection = true;
                }
                else if (line.StartsWith(StringTable2.Lookup(-2076976974), StringComparison.Ordinal))
                {
                    // The text after the first eight characters is split on commas, and the first
                    // non-blank character of each item is kept; an item that is empty after
                    // trimming makes the indexer throw.
                    string[] strArray = line.Substring(8).Trim(' ', '\t').Split(',');
                    noHyphenChars = new char[strArray.Length];
                    for (int index = 0; index < strArray.Length; ++index)
                        noHyphenChars[index] = strArray[index].TrimStart(' ', '\t')[0];
                }
                else if (!line.Contains(StringTable2.Lookup(-2076934812)))
                {
                    // The key is the line with its digits removed, so "a1b2c" is stored under
                    // "abc" with the full line as the value, and the longest key length is
                    // tracked.
                    string key = Hyphenator.StripDigits(line, stringBuilder);
                    if (patterns.ContainsKey(key))
                    {
                        // A duplicate key keeps the first line; the warning goes out at most once
                        // per constructor call, however many duplicates follow.
                        if (!warned && callback != null)
                        {
                            callback.Warning(WarningFormatter.CreateWarning(StringTable2.Lookup(-2076976989), (object)null));
                            warned = true;
                        }
                    }
                    else
                    {
                        patterns.Add(key, line);
                        if (maxLength < key.Length)
                            maxLength = key.Length;
                    }
                }
            }
        }
        // Without a compound section, unset compound minimums fall back to leftMin and rightMin.
        // The no-break list is replaced by apostrophe and hyphen, plus en dash and right single
        // quote for UTF-8, even if a list was read. A built-in compound dictionary is used with
        // compoundMaxLength 1.
        if (!hasCompoundSection)
        {
            compoundPatterns = new Dictionary<string, string>();
            if (compoundLeftMin == 0)
                compoundLeftMin = leftMin > 0 ? leftMin : 0;
            if (compoundRightMin == 0)
                compoundRightMin = rightMin > 0 ? rightMin : 0;
            bool isUtf8 = encoding.Equals((object)Encoding.UTF8);
            noHyphenChars = isUtf8 ? new char[4] : new char[2];
            noHyphenChars[0] = '\'';
            noHyphenChars[1] = '-';
            compoundPatterns.Add(StringTable2.Lookup(-2076875419), StringTable2.Lookup(-2076976294));
            compoundPatterns.Add(StringTable2.Lookup(-2076845273), StringTable2.Lookup(-2076976304));
            compoundMaxLength = 1;
            if (isUtf8)
            {
                noHyphenChars[2] = '–';
                noHyphenChars[3] = '’';
                compoundPatterns.Add('–'.ToString(), string.Format(StringTable2.Lookup(-2076976306), (object)'–'));
                compoundPatterns.Add('’'.ToString(), string.Format(StringTable2.Lookup(-2076976306), (object)'’'));
            }
        }
        // A zero minimum, whether unset or read as 0, becomes 2; this runs after the compound
        // fallback, so compound minimums keep the unadjusted values.
        if (leftMin == 0)
            leftMin = 2;
        if (rightMin == 0)
            rightMin = 2;
        this.defaultRules = new Hyphenator.HyphenationRules(patterns, compoundPatterns, leftMin, rightMin, compoundLeftMin, compoundRightMin, noHyphenChars, maxLength, compoundMaxLength);
        this.allWordsRules = new Hyphenator.HyphenationRules(patterns, compoundPatterns, 2, 3, 2, 2, (char[])null, maxLength, compoundMaxLength);
        this.firstWordRules = new Hyphenator.HyphenationRules(patterns, compoundPatterns, 2, 2, 2, 2, (char[])null, maxLength, compoundMaxLength);
    }

    private Hyphenator()
    {
    }

    internal bool IsEmptyInstance()
    {
        return this == Hyphenator.Empty;
    }

    internal sbc Hyphenate(string text, bool allWords, bool skipUpperCase)
    {
        if (allWords)
            return this.HyphenateAllWords(text, skipUpperCase);
        return this.HyphenateFirstWord(text, skipUpperCase);
    }

    private sbc HyphenateFirstWord(string text, bool skipUpperCase)
    {
        int[] breaks = new int[text.Length];
        StringBuilder word = new StringBuilder(text.Length);
        int start = 0;
        bool inWord = false;
        foreach (char c in text)
        {
            // Leading non-letters are counted into start; the first run of letters or apostrophes
            // is the word, and the scan stops at the next character after it. Example: "  it's ok"
            // gives start 2 and word "it's".
            if (char.IsLetter(c) || (int)c == 39)
            {
                word.Append(c);
                inWord = true;
            }
            else
            {
                if (inWord)
                    break;
                ++start;
            }
        }
        Hyphenator.HyphenateWord(word, this.firstWordRules, breaks, start, skipUpperCase);
        return new sbc(text, breaks);
    }

    private sbc HyphenateAllWords(string text, bool skipUpperCase)
    {
        StringBuilder stringBuilder = new StringBuilder();
        int[] breaks = new int[text.Length];
        int start = 0;
        for (int index = 0; index < text.Length; ++index)
        {
            char c = text[index];
            bool isLetter = char.IsLetter(c);
            // Unlike the first-word scan, an apostrophe ends a word here. A word is flushed at
            // each non-letter and at the last character, so a final letter is appended before
            // flushing; an empty builder is ignored by HyphenateWord.
            if (isLetter)
            {
                if (stringBuilder.Length == 0)
                    start = index;
                stringBuilder.Append(c);
            }
            if (!isLetter || index == text.Length - 1)
            {
                Hyphenator.HyphenateWord(stringBuilder, this.allWordsRules, breaks, start, skipUpperCase);
                stringBuilder.Length = 0;
            }
        }
        return new sbc(text, breaks);
    }

    private static void HyphenateWord(StringBuilder word, Hyphenator.HyphenationRules rules, int[] breaks, int offset, bool skipUpperCase)
    {
        if (word.Length == 0)
            return;
        bool allLower = true;
        bool allUpper = true;
        for (int index = 0; index < word.Length; ++index)
        {
            allLower = allLower && char.IsLower(word[index]);
            allUpper = allUpper && char.IsUpper(word[index]);
        }
        // With skipUpperCase, a word made only of upper-case letters keeps all its breaks at 0.
        if (skipUpperCase & allUpper)
            return;
        string lowered = word.ToString();
        if (!allLower)
            lowered = lowered.ToLower();
        sbc result = Hyphenator.ComputeBreaks(lowered, rules);
        int position = offset;
        // Values are copied one by one starting at offset, the word's first position in the text.
        foreach (int n in result.dwll())
            breaks[position++] = n;
    }

    internal sbc GetBreaks(string word)
    {
        return Hyphenator.ComputeBreaks(word, this.defaultRules);
    }

    private static sbc ComputeBreaks(string word, Hyphenator.HyphenationRules rules)
    {
        int[] breaks = Hyphenator.ComputePatternBreaks(word, rules, true, true);
        // Clears the first rules.eopr() - 1 positions and the last rules.eops() positions.
        // Example: with eopr() 2 and eops() 2, a 7-letter word loses breaks at indexes 0, 5 and 6.
        for (int index = 0; index < rules.eopr() - 1 && index < breaks.Length; ++index)
            breaks[index] = 0;
        int tailStart = word.Length - rules.eops();
        for (int index = tailStart > 0 ? tailStart : 0; index < word.Length; ++index)
            breaks[index] = 0;
        if (rules.eopv() != null)
        {
            foreach (char ch in rules.eopv())
            {
                // Every occurrence of a no-break character clears its own position and the one
                // before it.
                for (int startIndex = word.IndexOf(ch); startIndex >= 0; startIndex = word.IndexOf(ch, startIndex + 1))
                {
                    breaks[startIndex] = 0;
                    if (startIndex > 0)
                        breaks[startIndex - 1] = 0;
                }
            }
        }
        return new sbc(word, breaks);
    }

    private static int[] ComputePatternBreaks(string word, Hyphenator.HyphenationRules rules, bool atStart, bool atEnd)
    {
        int segmentStart = 0;
        StringBuilder stringBuilder = new StringBuilder();
        bool split = false;
        int[] breaks = Hyphenator.eope(word, rules.eopp(), rules.eopx());
        for (int index = 0; index < breaks.Length; ++index)
        {
            stringBuilder.Append(word[index]);
            // An odd value marks a split point; the word is cut after that character unless it is
            // the last one.
            if (breaks[index] % 2 == 1)
            {
                if (index == breaks.Length - 1)
                    break;
                string segment = stringBuilder.ToString();
                if (segment.Length > 1)
                {
                    // Each part before a split is solved recursively with atEnd false, keeping
                    // atStart only if it begins the word; its results fill positions segmentStart
                    // to index - 1, and the split position keeps its odd value.
                    int[] segmentBreaks = Hyphenator.ComputePatternBreaks(segment, rules, atStart && segmentStart == 0, false);
                    for (int index1 = segmentStart; index1 < index; ++index1)
                        breaks[index1] = segmentBreaks[index1 - segmentStart];
                }
                stringBuilder.Length = 0;
                atStart = false;
                split = true;
                segmentStart = index + 1;
            }
        }
        if (!split)
            return Hyphenator.ComputeSimpleBreaks(word, rules, atStart, atEnd);
        string tail = stringBuilder.ToString();
        if (tail.Length > 1)
        {
            // The part after the last split is solved with atStart false and the caller's atEnd.
            // Example: a 6-letter word with an odd value only at index 2 is solved as parts 0–2
            // and 3–5, and index 2 stays odd.
            int[] tailBreaks = Hyphenator.ComputePatternBreaks(tail, rules, false, atEnd);
            for (int index = segmentStart; index < breaks.Length - 1; ++index)
                breaks[index] = tailBreaks[index - segmentStart];
        }
        return breaks;
    }

    private static int[] ComputeSimpleBreaks(string word, Hyphenator.HyphenationRules rules, bool atStart, bool atEnd)
    {
        int[] breaks = Hyphenator.eope(word, rules.eopq(), rules.eopw());
        // A part that does not start the word clears its first rules.eopt() - 1 positions, and a
        // part that does not end it clears its last rules.eopu() positions.
        if (!atStart)
        {
            for (int index = 0; index < rules.eopt() - 1 && index < breaks.Length; ++index)
                breaks[index] = 0;
        }
        if (!atEnd)
        {
            int tailStart = word.Length - rules.eopu();
            for (int index = tailStart > 0 ? tailStart : 0; index < word.Length; ++index)
                breaks[index] = 0;
        }
        return breaks;
    }

    private static bool TryReadSetting(string line, string prefix, ref int value)
    {
        if (!line.StartsWith(prefix, StringComparison.Ordinal))
            return false;
        // The rest of the line after the prefix goes to NumberFormatter3.dxhi, and true tells the
        // caller the line is consumed.
        value = NumberFormatter3.dxhi(line.Substring(prefix.Length));
        return true;
    }

    private static string StripDigits(string line, StringBuilder buffer)
    {
        buffer.Length = 0;
        foreach (char ch in line)
        {
            // Only ASCII digits 0 to 9 are removed; all other characters, non-ASCII digits
            // included, are kept.
            if ((int)ch < 48 || (int)ch > 57)
                buffer.Append(ch);
        }
        return buffer.ToString();
    }

    private sealed partial class HyphenationRules
    {
        /// <summary>
        /// All three rule sets built by one Hyphenator refer to these same dictionary instances.
        /// </summary>
        private readonly Dictionary<string, string> compoundPatterns;
        private readonly Dictionary<string, string> patterns;
        private readonly int leftMin;
        private readonly int rightMin;
        private readonly int compoundLeftMin;
        private readonly int compoundRightMin;
        private readonly char[] noHyphenChars;
        private readonly int maxPatternLength;
        private readonly int maxCompoundLength;

        internal HyphenationRules(Dictionary<string, string> patterns, Dictionary<string, string> compoundPatterns, int leftMin, int rightMin, int compoundLeftMin, int compoundRightMin, char[] noHyphenChars, int maxPatternLength, int maxCompoundLength)
        {
            this.patterns = patterns;
            this.compoundPatterns = compoundPatterns;
            this.leftMin = leftMin;
            this.rightMin = rightMin;
            this.compoundLeftMin = compoundLeftMin;
            this.compoundRightMin = compoundRightMin;
            this.noHyphenChars = noHyphenChars;
            this.maxPatternLength = maxPatternLength;
            this.maxCompoundLength = maxCompoundLength;
        }
    }
}
