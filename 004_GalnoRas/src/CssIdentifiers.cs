/*
 * Checks and repairs CSS-style names: class names, custom-idents and a looser dotted identifier
 * form. The Validate methods return null when a value passes, and otherwise return a ParseError
 * for the first problem found, carrying a message and, where there is one, the offending span of
 * the input. The Sanitize methods instead rewrite bad characters into replacements, or throw on
 * input they cannot use. IsClassNameStartChar and IsClassNameChar are the shared character tests,
 * and both accept every char code from 160 upward as well as their ASCII set.
 */
using System;
using System.Text;

internal static class CssIdentifiers
{
    /// <summary>
    /// Returns null when className is valid, otherwise a ParseError for the first rule broken,
    /// checked in this order: null, empty, whitespace-only, first char, hyphen rule, remaining
    /// chars. With trimStart, leading whitespace and then a run of leading dots are dropped, so '
    /// ..foo' is checked as 'foo'. Positions in later errors then refer to the trimmed string.
    /// </summary>
    internal static ParseError ValidateClassName(string className, bool trimStart)
    {
        if (className == null)
        {
            return new ParseError(null, "Value of class name cannot be NULL");
        }
        if (trimStart)
        {
            className = className.TrimStart().TrimStart('.');
        }
        // This is checked after trimming, so with trimStart set an input made only of dots, such
        // as '...', also ends up here.
        if (className == string.Empty)
        {
            return new ParseError(null, "Value of class name cannot be an empty string");
        }
        if (TextDirectionHelper.IsWhiteSpaceOnly(className))
        {
            return new ParseError(SubstringView.CreateFromStart(className, 0), "Class name cannot contain only whitespaces");
        }
        // Digits fail this test, so '2col' is rejected with a span over just the '2'.
        char first = className[0];
        if (!IsClassNameStartChar(first))
        {
            return new ParseError(SubstringView.Create(className, 0, 1), string.Format("Class name cannot start from the '{0}' character", first));
        }
        int start = 1;
        // A leading hyphen must be followed by a Latin letter or an underscore. '-a' passes and
        // the loop resumes at index 2, while '-1' and '--x' fail here, and a lone '-' fails the
        // length check.
        if (first == '-')
        {
            if (className.Length < 2)
            {
                return new ParseError(SubstringView.CreateFromStart(className, 0), "Class name should consists of at least 2 characters, if the first is a '-' (hyphen-minus)");
            }
            char second = className[1];
            if (CharTests.IsAsciiLetter(second) || second == '_')
            {
                start = 2;
            }
            else
            {
                return new ParseError(SubstringView.Create(className, 0, 2), string.Format("If class name starts from the '-' (hyphen-minus) character, its 2nd character should be a latin letter or underscore ('_'), but not the '{0}' character", second));
            }
        }
        // start is 1 or 2, so the characters already vetted above are not tested again.
        for (int i = start; i < className.Length; i++)
        {
            char c = className[i];
            if (!IsClassNameChar(c))
            {
                return new ParseError(SubstringView.Create(className, i, 1), string.Format("Class name can contain only hyphens, underscores, latin letters, or numbers, but not the '{0}'-{1} character, which is present on 0-based position {2}", c, (int)c, i));
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a result of exactly the input's length, replacing characters one for one. An invalid
    /// first char becomes '_'; after that, whitespace becomes '_' and any other disallowed char
    /// becomes '-'. For example, '1 a#b' gives '__a-b'. Null, empty or whitespace-only input throws
    /// ArgumentException.
    /// </summary>
    internal static string SanitizeClassName(string originalClassName)
    {
        if (string.IsNullOrWhiteSpace(originalClassName))
        {
            throw new ArgumentException("Specified class name for sanitation cannot be null, empty or whitespace only", "originalClassName");
        }
        char[] result = new char[originalClassName.Length];
        if (IsClassNameStartChar(originalClassName[0]))
        {
            result[0] = originalClassName[0];
        }
        else
        {
            result[0] = '_';
        }
        for (int i = 1; i < originalClassName.Length; i++)
        {
            char c = originalClassName[i];
            // The no-break space (U+00A0) is kept out of this branch because it is char 160 and so
            // already counts as a legal class-name char; it falls through and is copied unchanged.
            if (char.IsWhiteSpace(c) && c != '\xA0')
            {
                result[i] = '_';
            }
            else if (IsClassNameChar(c))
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

    /// <summary>
    /// Allowed first chars are '_', '-', ASCII letters and any char code of 160 or above. Leaving
    /// out digits is the only difference from IsClassNameChar.
    /// </summary>
    private static bool IsClassNameStartChar(char c)
    {
        if (c == '_' || c == '-' || CharTests.IsAsciiLetter(c))
        {
            return true;
        }
        return c >= 160;
    }

    private static bool IsClassNameChar(char c)
    {
        if (c == '_' || c == '-' || CharTests.IsAsciiLetter(c) || CharTests.IsDecimalDigit(c))
        {
            return true;
        }
        return c >= 160;
    }

    /// <summary>
    /// Returns null for a valid custom-ident, else a ParseError. Lengths 1 and 2 are handled
    /// separately because EscapeRules.IsIdentifierStart reads three chars. From length 3 up, that
    /// call checks the start, every char from index 1 must pass CharTests.IsIdentifierPart, and the
    /// words inherit, initial, unset and default are refused in any letter case, so 'Inherit'
    /// fails.
    /// </summary>
    internal static ParseError ValidateCustomIdent(string value)
    {
        if (value == null)
        {
            return new ParseError(null, "Custom-ident cannot be NULL");
        }
        if (value == string.Empty)
        {
            return new ParseError(null, "Custom-ident cannot be an empty string");
        }
        if (TextDirectionHelper.IsWhiteSpaceOnly(value))
        {
            return new ParseError(SubstringView.CreateFromStart(value, 0), "Custom-ident cannot contain only whitespaces");
        }
        if (value.Length == 1)
        {
            if (!CharTests.IsIdentifierStart(value[0]))
            {
                return new ParseError(SubstringView.CreateFromStart(value, 0), "1-character custom-ident should be a letter, a non-ASCII code point, or low-line");
            }
            return null;
        }
        if (value.Length == 2)
        {
            // For two chars beginning with '-', the second may be '-' or an identifier-start char,
            // so '--' passes whatever CharTests reports for it.
            if (value[0] == '-')
            {
                if (!CharTests.IsIdentifierStart(value[1]) && value[1] != '-')
                {
                    return new ParseError(SubstringView.CreateFromStart(value, 0), string.Format("2-characters custom-ident, if it starts from a hyphen-minus, should have a 2nd character to be a hyphen-minus, letter, non-ASCII code point, or low-line, but not the '{0}'", value[1]));
                }
                return null;
            }
            if (CharTests.IsIdentifierStart(value[0]) && CharTests.IsIdentifierPart(value[1]))
            {
                return null;
            }
            return new ParseError(SubstringView.CreateFromStart(value, 0), string.Format("2-characters custom-ident, if it starts NOT from a hyphen-minus, should have a 1st character to be a hyphen-minus, letter, non-ASCII code point, or low-line, and a 2nd character to be the same, or additionally digit or hyphen-minus, while actually 1st char is '{0}' and 2nd is '{1}'", value[0], value[1]));
        }
        if (!EscapeRules.IsIdentifierStart(value[0], value[1], value[2]))
        {
            return new ParseError(SubstringView.CreateFromStart(value, 0), string.Format("First two or three chars of custom-ident are forming invalid start ('{0}{1}{2}')", value[0], value[1], value[2]));
        }
        for (int i = 1; i < value.Length; i++)
        {
            char c = value[i];
            if (!CharTests.IsIdentifierPart(c))
            {
                return new ParseError(SubstringView.Create(value, i, 1), string.Format("Character '{0}' is invalid at position {1}", c, i));
            }
        }
        // The reserved words are compared only after the character checks, so a value with a bad
        // char reports the char error instead.
        if (string.Equals(value, "inherit", StringComparison.OrdinalIgnoreCase))
        {
            return new ParseError(SubstringView.CreateFromStart(value, 0), "Custom-ident cannot have a reserved 'inherit' value");
        }
        if (string.Equals(value, "initial", StringComparison.OrdinalIgnoreCase))
        {
            return new ParseError(SubstringView.CreateFromStart(value, 0), "Custom-ident cannot have a reserved 'initial' value");
        }
        if (string.Equals(value, "unset", StringComparison.OrdinalIgnoreCase))
        {
            return new ParseError(SubstringView.CreateFromStart(value, 0), "Custom-ident cannot have a reserved 'unset' value");
        }
        if (string.Equals(value, "default", StringComparison.OrdinalIgnoreCase))
        {
            return new ParseError(SubstringView.CreateFromStart(value, 0), "Custom-ident cannot have a reserved 'default' value");
        }
        return null;
    }

    /// <summary>
    /// Non-strict mode only rejects whitespace anywhere in the input. Strict mode needs an ASCII
    /// letter first, then class-name chars, ':' or '.'. For example, 'ns:item.v2' passes, while
    /// '2x' and 'a b' fail.
    /// </summary>
    public static bool IsValidIdentifier(string input, bool strict)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(input))
        {
            return false;
        }
        if (!strict)
        {
            for (int i = 0; i < input.Length; i++)
            {
                if (char.IsWhiteSpace(input[i]))
                {
                    return false;
                }
            }
            return true;
        }
        if (!CharTests.IsAsciiLetter(input[0]))
        {
            return false;
        }
        for (int i = 1; i < input.Length; i++)
        {
            char c = input[i];
            if (!(IsClassNameChar(c) || c == ':' || c == '.'))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns a copy in which every char after the first that strict IsValidIdentifier would
    /// reject becomes '_'; for example, 'x y#z' gives 'x_y_z'. A first char that is not an ASCII
    /// letter throws unless allowInvalidStart is set. In that case only whitespace in first place
    /// becomes '_', and any other char, such as '9', is kept, so the result need not pass the
    /// strict check.
    /// </summary>
    public static string SanitizeIdentifier(string input, bool allowInvalidStart)
    {
        if (string.IsNullOrEmpty(input))
        {
            throw new ArgumentException("Cannot sanitize a NULL or empty string", "input");
        }
        char first = input[0];
        if (!CharTests.IsAsciiLetter(first))
        {
            if (!allowInvalidStart)
            {
                throw new ArgumentException(string.Format("Cannot sanitize an input string '{0}', because it starts with invalid character '{1}', where only uppercase or lowercase Latin letter is permitted", input, first), "input");
            }
            if (char.IsWhiteSpace(first))
            {
                first = '_';
            }
        }
        // Rented from StringBuilderPool2 with the input length as a capacity hint; the Return call
        // at the end yields the finished string.
        StringBuilder stringBuilder = StringBuilderPool2.Rent(input.Length);
        stringBuilder.Append(first);
        for (int i = 1; i < input.Length; i++)
        {
            char c = input[i];
            if (!(IsClassNameChar(c) || c == ':' || c == '.'))
            {
                stringBuilder.Append('_');
            }
            else
            {
                stringBuilder.Append(c);
            }
        }
        return StringBuilderPool2.Return(stringBuilder);
    }
}
