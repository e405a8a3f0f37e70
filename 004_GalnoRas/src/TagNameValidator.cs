/*
 * Checks a tag name and reports the outcome as a pair: true with a null message, or false with a
 * message naming the first offending character and its code.
 */
using System.Collections.Generic;

internal static class TagNameValidator
{
    internal static KeyValuePair<bool, string> ValidateTagName(string tagName)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(tagName))
        {
            return new KeyValuePair<bool, string>(key: false, value: "Tag name cannot be NULL, empty string or contain only whitespaces");
        }

        // The first character must be a letter; the later ones may also be digits or one of . _ -
        // :. For example "h1" passes, "1h" fails here, and "a b" fails at position 1.
        char c = tagName[0];
        if (!IsValidTagChar(c, firstCharTest: true))
        {
            return new KeyValuePair<bool, string>(key: false, value: $"First character of the tag name should be a letter, but actually is '{c}' (code '{(int)c}')");
        }

        for (int i = 1; i < tagName.Length; i++)
        {
            char c2 = tagName[i];
            if (!IsValidTagChar(c2, firstCharTest: false))
            {
                return new KeyValuePair<bool, string>(key: false, value: $"Tag name contains a prohibited character '{c2}' (code '{(int)c2}') at 0-based position {i}");
            }
        }

        return new KeyValuePair<bool, string>(key: true, value: null);
    }

    internal static bool IsValidTagChar(char c, bool firstCharTest)
    {
        if (firstCharTest)
        {
            return char.IsLetter(c);
        }

        return char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '-' || c == ':';
    }
}
