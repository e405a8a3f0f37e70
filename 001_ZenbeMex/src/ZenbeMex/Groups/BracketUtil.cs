/*
 * Reduces a token to a single bracket character and pairs each opening bracket with its closing
 * partner for round, square and curly brackets. The token overloads go through GetBracketChar, and
 * the char overloads test a character by looking it up in the opposite mapping, with '\0' meaning
 * "not a bracket".
 */
using System;

namespace ZenbeMex.Groups
{
    internal static class BracketUtil
    {
        internal static char GetBracketChar(iCh token)
        {
            // Only tokens whose N() equals this one value can be brackets; any other token yields
            // '\0'.
            if (token.N() != YFP.O(-746493458)) return '\0';

            // Trimming lets padded text such as " ( " count as "(". Empty or multi-character text
            // falls through to '\0'.
            string text = token.e().Trim();
            if (text.Length != 1)
            {
                return '\0';
            }

            return text[0];
        }

        internal static bool IsOpeningBracket(char ch)
        {
            // A character is opening exactly when it has a closing partner. '\0' maps to '\0', so
            // it is neither opening nor closing.
            return GetClosingBracket(ch) != '\0';
        }

        internal static bool IsClosingBracket(char ch)
        {
            return GetOpeningBracket(ch) != '\0';
        }

        internal static bool IsOpeningBracket(iCh token)
        {
            return IsOpeningBracket(GetBracketChar(token));
        }

        internal static bool IsClosingBracket(iCh token)
        {
            return IsClosingBracket(GetBracketChar(token));
        }

        internal static char GetClosingBracket(char ch)
        {
            switch (ch)
            {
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

        internal static char GetOpeningBracket(char ch)
        {
            switch (ch)
            {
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
}
