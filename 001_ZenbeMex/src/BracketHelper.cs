/*
 * Recognises bracket characters carried by field nodes. ReadBracketChar takes a node's trimmed
 * text as one character. The two lookup methods map each of (), [] and {} to its partner and
 * return '\0' for anything else, which the Is* tests treat as false.
 */
using System;

internal static class BracketHelper
{
    internal static Char ReadBracketChar(IFieldNode d)
    {
        // Only nodes whose bqqm() equals this table entry can carry a bracket; any other node
        // yields '\0'.
        if (d.bqqm() != StringTable.cgza(1247682495))
        {
            return '\0';
        }
        string text = d.bqql().Trim();
        // Text such as " ( " trims to "(" and passes, while "((" or empty text yields '\0'.
        if (text.Length != 1)
        {
            return '\0';
        }
        return text[0];
    }

    internal static Boolean IsOpeningBracket(Char d)
    {
        return BracketHelper.GetClosingBracket(d) != '\0';
    }

    internal static Boolean IsClosingBracket(Char d)
    {
        return BracketHelper.GetOpeningBracket(d) != '\0';
    }

    internal static Boolean IsOpeningBracketField(IFieldNode d)
    {
        return BracketHelper.IsOpeningBracket(BracketHelper.ReadBracketChar(d));
    }

    internal static Boolean IsClosingBracketField(IFieldNode d)
    {
        return BracketHelper.IsClosingBracket(BracketHelper.ReadBracketChar(d));
    }

    internal static Char GetClosingBracket(Char d)
    {
        if (d == '(')
        {
            return ')';
        }
        if (d == '[')
        {
            return ']';
        }
        if (d != '{')
        {
            return '\0';
        }
        return '}';
    }

    internal static Char GetOpeningBracket(Char d)
    {
        if (d == ')')
        {
            return '(';
        }
        if (d == ']')
        {
            return '[';
        }
        if (d != '}')
        {
            return '\0';
        }
        return '{';
    }
}
