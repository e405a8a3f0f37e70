/*
 * Checks and repairs name strings. The Validate methods return null when a name is acceptable.
 * Otherwise they return a FileLocation with the offending slice and a formatted message; the slice
 * is null when the input is null or empty. IsValidName gives a plain yes or no, while ToIdentifier
 * and SanitizeName rewrite bad characters instead of reporting them. IsIdentifierStart and
 * IsIdentifierChar hold the shared character rules: underscore, hyphen, ASCII letters and anything
 * at or above U+00A0, with digits allowed only after the first character.
 */
using System;
using System.Text;

internal static class IdentifierRules
{
    internal static FileLocation ValidateIdentifier(string name, bool trimLeadingDots)
    {
        if (name == null)
        {
            return new FileLocation(null, StringTable.Lookup(678503630));
        }
        if (trimLeadingDots)
        {
            // An empty char array makes the first TrimStart remove whitespace, and leading dots
            // are removed next, so "  ..abc" becomes "abc".
            name = name.TrimStart(new char[0]).TrimStart(new char[] { '.' });
        }
        // This check runs after trimming, so an all-dot name such as "..." ends here as empty.
        if (name == string.Empty)
        {
            return new FileLocation(null, StringTable.Lookup(678503461));
        }
        if (TextFlow.IsBlank(name))
        {
            return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678503529));
        }
        char first = name[0];
        if (!IsIdentifierStart(first))
        {
            return new FileLocation(StringSlice.CreateSpan(name, 0, 1), string.Format(StringTable.Lookup(678503512), first));
        }
        int start = 1;
        // A leading hyphen must be followed by an ASCII letter or underscore. So "-a1" passes,
        // while "-1a" and "--a" fail with a two-character span; start then skips both checked
        // characters.
        if (first == '-')
        {
            if (name.Length < 2)
            {
                return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678509441));
            }
            char second = name[1];
            if (CharClass.IsAsciiLetter(second) || second == '_')
            {
                start = 2;
            }
            else
            {
                return new FileLocation(StringSlice.CreateSpan(name, 0, 2), string.Format(StringTable.Lookup(678509345), second));
            }
        }
        // The remaining characters may also be digits; the message carries the bad character, its
        // numeric code and its index.
        for (int i = start; i < name.Length; i++)
        {
            char c = name[i];
            if (!IsIdentifierChar(c))
            {
                return new FileLocation(StringSlice.CreateSpan(name, i, 1), string.Format(StringTable.Lookup(678509187), c, (int)c, i));
            }
        }
        return null;
    }

    /// <summary>
    /// Maps each character one for one, so the result has the input's length. An invalid first
    /// character becomes '_', later whitespace becomes '_', and other invalid characters become
    /// '-'. For example, " 1a!" gives "_1a-".
    /// </summary>
    internal static string ToIdentifier(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException(StringTable.Lookup(678509166), StringTable.Lookup(678508979));
        }
        char[] result = new char[name.Length];
        if (IsIdentifierStart(name[0]))
        {
            result[0] = name[0];
        }
        else
        {
            result[0] = '_';
        }
        for (int i = 1; i < name.Length; i++)
        {
            char c = name[i];
            // U+00A0 counts as whitespace but also passes IsIdentifierChar, so excluding it here
            // keeps it as is.
            if (char.IsWhiteSpace(c) && c != '\xA0')
            {
                result[i] = '_';
            }
            else if (IsIdentifierChar(c))
            {
                result[i] = c;
            }
            else
            {
                result[i] = '-';
            }
        }
        return new string(result);
    }

    private static bool IsIdentifierStart(char c)
    {
        return c == '_' || c == '-' || CharClass.IsAsciiLetter(c) || c >= 160;
    }

    private static bool IsIdentifierChar(char c)
    {
        return c == '_' || c == '-' || CharClass.IsAsciiLetter(c) || CharClass.IsDigitChar(c) || c >= 160;
    }

    /// <summary>
    /// Uses the CharClass name rules rather than the identifier rules, with a branch for each
    /// length. One character must be a name start. Two characters must be a hyphen followed by a
    /// name start or hyphen, or else a name start followed by a name char. Three or more go through
    /// the three-character start check and then a per-character loop from index 1.
    /// </summary>
    internal static FileLocation ValidateOptionName(string name)
    {
        if (name == null)
        {
            return new FileLocation(null, StringTable.Lookup(678508936));
        }
        if (name == string.Empty)
        {
            return new FileLocation(null, StringTable.Lookup(678509038));
        }
        if (TextFlow.IsBlank(name))
        {
            return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678509017));
        }
        if (name.Length == 1)
        {
            if (!CharClass.IsNameStart(name[0]))
            {
                return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678508814));
            }
            return null;
        }
        if (name.Length == 2)
        {
            if (name[0] == '-')
            {
                if (!(CharClass.IsNameStart(name[1]) || name[1] == '-'))
                {
                    return new FileLocation(StringSlice.CreateFrom(name, 0), string.Format(StringTable.Lookup(678508887), name[1]));
                }
                return null;
            }
            if (CharClass.IsNameStart(name[0]) && CharClass.IsNameChar(name[1]))
            {
                return null;
            }
            return new FileLocation(StringSlice.CreateFrom(name, 0), string.Format(StringTable.Lookup(678508549), name[0], name[1]));
        }
        if (!CssCharacterChecks.IsNameStart(name[0], name[1], name[2]))
        {
            return new FileLocation(StringSlice.CreateFrom(name, 0), string.Format(StringTable.Lookup(678510436), name[0], name[1], name[2]));
        }
        for (int i = 1; i < name.Length; i++)
        {
            char c = name[i];
            if (!CharClass.IsNameChar(c))
            {
                return new FileLocation(StringSlice.CreateSpan(name, i, 1), string.Format(StringTable.Lookup(678510221), c, i));
            }
        }
        // Even a well-formed name is rejected if it equals, ignoring case, one of four looked-up
        // strings. The first three are the same lookups ScalarType.Keyword returns for its
        // reserved values 3 to 5.
        if (string.Equals(name, StringTable.Lookup(678468093), StringComparison.OrdinalIgnoreCase))
        {
            return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678510332));
        }
        if (string.Equals(name, StringTable.Lookup(678468047), StringComparison.OrdinalIgnoreCase))
        {
            return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678510138));
        }
        if (string.Equals(name, StringTable.Lookup(678467897), StringComparison.OrdinalIgnoreCase))
        {
            return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678510176));
        }
        if (string.Equals(name, StringTable.Lookup(678509992), StringComparison.OrdinalIgnoreCase))
        {
            return new FileLocation(StringSlice.CreateFrom(name, 0), StringTable.Lookup(678510010));
        }
        return null;
    }

    /// <summary>
    /// Non-strict mode accepts any non-blank name without whitespace. Strict mode requires an ASCII
    /// letter first, then identifier characters, ':' or '.', so "a:b.c" passes and "1ab" fails.
    /// </summary>
    public static bool IsValidName(string name, bool strict)
    {
        if (TextFlow.IsBlank(name))
        {
            return false;
        }
        if (!strict)
        {
            for (int i = 0; i < name.Length; i++)
            {
                if (char.IsWhiteSpace(name[i]))
                {
                    return false;
                }
            }
            return true;
        }
        if (!CharClass.IsAsciiLetter(name[0]))
        {
            return false;
        }
        for (int i = 1; i < name.Length; i++)
        {
            char c = name[i];
            if (!(IsIdentifierChar(c) || c == ':' || c == '.'))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Unlike ToIdentifier, a first character that is not an ASCII letter throws unless
    /// allowInvalidStart is set. Even then, only a whitespace first character is replaced by '_',
    /// and others such as '9' are kept. Later characters outside the strict IsValidName set become
    /// '_', so "9a b" gives "9a_b".
    /// </summary>
    public static string SanitizeName(string name, bool allowInvalidStart)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentException(StringTable.Lookup(678510048), StringTable.Lookup(678510035));
        }
        char first = name[0];
        if (!CharClass.IsAsciiLetter(first))
        {
            if (!allowInvalidStart)
            {
                throw new ArgumentException(string.Format(StringTable.Lookup(678509864), name, first), StringTable.Lookup(678509751));
            }
            if (char.IsWhiteSpace(first))
            {
                first = '_';
            }
        }
        // The builder is sized to the input length, which the output always matches: one first
        // character plus one character per remaining input character.
        StringBuilder builder = StringBuilderPool.RentBuilderWithCapacity(name.Length);
        builder.Append(first);
        for (int i = 1; i < name.Length; i++)
        {
            char c = name[i];
            if (!(IsIdentifierChar(c) || c == ':' || c == '.'))
            {
                builder.Append('_');
            }
            else
            {
                builder.Append(c);
            }
        }
        return StringBuilderPool.ReturnBuilder(builder);
    }
}
