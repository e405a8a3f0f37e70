/*
 * Recognises bracket tokens in MathML: ReadSingleChar takes the one trimmed character of an
 * element whose name matches a looked-up string, and the opening and closing tests map that
 * character through two paired tables. '\0' stands for "not a bracket" throughout.
 */
using System;
using ZenbeMex;

internal static class BracketMatcher {
    internal static char ReadSingleChar(MathMlElement element) {
        if (element.GetName() != StringTable2.Lookup(-2076244745)) {
            return '\0';
        }
        // Trimming lets a padded token such as " ( " count as one character. Empty or longer text
        // yields '\0'.
        string text = element.GetText().Trim();
        if (text.Length != 1) {
            return '\0';
        }
        return text[0];
    }
    /// <summary>
    /// Only (, [ and { have a partner here, so every other character, including '\0', is not
    /// opening.
    /// </summary>
    internal static bool IsOpening(char c) {
        return GetMatchingClose(c) != 0;
    }
    internal static bool IsClosing(char c) {
        return GetMatchingOpen(c) != 0;
    }
    internal static bool IsOpeningToken(MathMlElement element) {
        return IsOpening(ReadSingleChar(element));
    }
    internal static bool IsClosingToken(MathMlElement element) {
        return IsClosing(ReadSingleChar(element));
    }
    internal static char GetMatchingClose(char c) {
        switch (c) {
        case '(':
            return ')';
        case '[':
            return ']';
        case '{':
            return '}';
        default:
            return '\0';
        }
    }
    internal static char GetMatchingOpen(char c) {
        switch (c) {
        case ')':
            return '(';
        case ']':
            return '[';
        case '}':
            return '{';
        default:
            return '\0';
        }
    }
}
