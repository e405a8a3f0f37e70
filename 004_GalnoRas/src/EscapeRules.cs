/// <summary>
/// Character tests for escapes, identifiers and numbers
/// </summary>
internal static class EscapeRules
{
    /// <summary>
    /// Checks whether the two characters form a valid escape
    /// </summary>
    internal static bool IsIdentifierStart(char first, char second)
    {
        if (first != '\\')
        {
            return false;
        }

        if (CharTests.IsNewLine(second))
        {
            return false;
        }

        return second != '\uffff';
    }

    /// <summary>
    /// Checks whether the three characters start an identifier
    /// </summary>
    internal static bool IsIdentifierStart(char first, char second, char third)
    {
        // A leading '-' starts an identifier when followed by an identifier-start character, by a
        // second '-' as in "--x", or by a valid escape.
        if (first == '-')
        {
            if (CharTests.IsIdentifierStart(second) || second == '-')
            {
                return true;
            }

            return IsIdentifierStart(second, third);
        }

        if (CharTests.IsIdentifierStart(first))
        {
            return true;
        }

        return IsIdentifierStart(first, second);
    }

    /// <summary>
    /// Checks whether the three characters start a number
    /// </summary>
    internal static bool IsNumberStart(char first, char second, char third)
    {
        // A sign counts when followed by a digit, or by '.' and then a digit: "+5" and "-.5"
        // qualify, while "+." and "+a" do not.
        if (first == '+' || first == '-')
        {
            if (CharTests.IsDecimalDigit(second))
            {
                return true;
            }

            if (second == '.')
            {
                return CharTests.IsDecimalDigit(third);
            }

            return false;
        }

        // A leading '.' needs a digit after it, as in ".5".
        if (first == '.')
        {
            return CharTests.IsDecimalDigit(second);
        }

        return CharTests.IsDecimalDigit(first);
    }
}
