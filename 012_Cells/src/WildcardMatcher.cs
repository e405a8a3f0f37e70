/*
 * Matches text against a character pattern: '?' takes any one character, '*' takes any run of
 * characters, and '~' makes a following '*', '?' or '~' literal. Every public test runs the
 * recursive Compare from the start of both arrays. A result of 0 means a match, while 1 or -1
 * gives the order at the first character that differs. Case-insensitive matching uppercases each
 * text character, so the pattern must already be uppercase, which the constructor's normalize
 * option ensures.
 */
using System;
using System.Linq;

internal sealed class WildcardMatcher : INamedReference, IExists
{
    private readonly char[] pattern;

    private readonly bool caseSensitive;

    internal WildcardMatcher(char[] patternChars, bool isCaseSensitive, bool normalize)
    {
        // The array is stored, not copied, so the in-place uppercasing below also changes the
        // caller's array.
        pattern = patternChars;
        caseSensitive = isCaseSensitive;
        if (normalize)
        {
            if (!isCaseSensitive)
            {
                for (int i = 0; i < patternChars.Length; i++)
                {
                    patternChars[i] = char.ToUpper(patternChars[i]);
                }
            }
        }
    }

    public INamedReference WithName(string name)
    {
        // Both renaming methods always throw, so a matcher cannot be turned into another
        // reference.
        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187791773));
    }

    public INamedReference WithKey(SortKey key) { throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187791773)); }

    public bool IsResolved()
    {
        return true;
    }

    /// <summary>
    /// Gets the pattern characters.
    /// </summary>
    public char[] GetPatternChars()
    {
        return pattern;
    }

    public string GetName()
    {
        return new string(pattern);
    }

    public bool IsCaseSensitive()
    {
        return caseSensitive;
    }

    /// <summary>
    /// Returns whether the key's text matches the pattern.
    /// </summary>
    public bool HasKey(SortKey key)
    {
        return Compare(key.Text().ToCharArray(), 0, 0) == 0;
    }

    /// <summary>
    /// Returns whether the name matches the pattern.
    /// </summary>
    public bool Exists(string name)
    {
        return Compare(name.ToCharArray(), 0, 0) == 0;
    }

    /// <summary>
    /// Compares the name with the pattern; 0 means a match.
    /// </summary>
    public int CompareName(string name)
    {
        return Compare(name.ToCharArray(), 0, 0);
    }

    /// <summary>
    /// Compares the key's text with the pattern; 0 means a match.
    /// </summary>
    public int GetKeyIndex(SortKey key)
    {
        return Compare(key.Text().ToCharArray(), 0, 0);
    }

    private int Compare(char[] text, int patternIndex, int textIndex)
    {
        for (; patternIndex < pattern.Length; ++patternIndex, ++textIndex)
        {
            // The text ran out first. That counts as a match only if the pattern character left is
            // a final '*': "A*" matches "A", but "AB" against "A" returns 1.
            if (textIndex >= text.Length)
            {
                if (pattern[patternIndex] == '*' && patternIndex + 1 == pattern.Length)
                {
                    return 0;
                }

                return 1;
            }

            switch (pattern[patternIndex])
            {
                case '?':
                    continue;
                case '~':
                    // A '~' before '*', '?' or '~' is skipped so that the next character is
                    // compared literally, and "~*" matches only "*". Any other '~' is compared as
                    // itself.
                    if (patternIndex + 1 < pattern.Length)
                    {
                        char next = pattern[patternIndex + 1];
                        if (next == '*' || next == '?' || next == '~')
                        {
                            patternIndex++;
                        }
                    }

                    char escaped = caseSensitive ? text[textIndex] : char.ToUpper(text[textIndex]);
                    if (pattern[patternIndex] > escaped)
                    {
                        return 1;
                    }

                    if (pattern[patternIndex] >= escaped)
                    {
                        continue;
                    }

                    return -1;
                case '*':
                    ++patternIndex;
                    // A trailing '*' accepts whatever text remains.
                    if (patternIndex == pattern.Length)
                    {
                        return 0;
                    }

                    // Tries the rest of the pattern at the current position and then at each later
                    // position, returning 0 at the first success. If no try succeeds, the result
                    // of the first try is returned.
                    int result = Compare(text, patternIndex, textIndex);
                    if (result == 0)
                    {
                        return 0;
                    }

                    textIndex++;
                    if (textIndex == text.Length)
                    {
                        return result;
                    }

                    do
                    {
                        if (Compare(text, patternIndex, textIndex) == 0)
                        {
                            return 0;
                        }

                        ++textIndex;
                    }
                    while (textIndex != text.Length);
                    return result;
                default:
                    char current = caseSensitive ? text[textIndex] : char.ToUpper(text[textIndex]);
                    // Order follows char values after any uppercasing: pattern 'B' against text
                    // 'A' returns 1, and 'A' against 'B' returns -1.
                    if (pattern[patternIndex] > current)
                    {
                        return 1;
                    }

                    if (pattern[patternIndex] >= current)
                    {
                        continue;
                    }

                    return -1;
            }
        }

        // When the pattern is used up and text is left over, the pattern sorts lower; for example,
        // "AB" against "ABC" returns -1.
        if (textIndex < text.Length)
        {
            return -1;
        }

        return 0;
    }
}
