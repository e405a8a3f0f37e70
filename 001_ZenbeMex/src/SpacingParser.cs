/*
 * Turns a token list into an ArithmeticProgression of step and offset, for a formula such as
 * "3n+1". ParseSpacing first rebuilds the formula as text from signs, identifiers, whole numbers
 * and whitespace, rejecting any other token. It then trims spaces, lowercases the text and splits
 * it at 'n'. ParseInteger reads each part and signals failure with int.MinValue, which
 * ParseSpacing turns into a null result.
 */
using System.Collections.Generic;
using System.Text;

internal static class SpacingParser
{
    internal static ArithmeticProgression ParseSpacing(IList<Token2> tokens)
    {
        if (tokens == null || tokens.Count == 0)
            return null;

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < tokens.Count; i++)
        {
            Token2 token = tokens[i];
            if (token.Is('+') || token.Is('-'))
            {
                builder.Append(((SignToken)token).GetChar());
                continue;
            }

            switch (token.Kind())
            {
                case TokenKind.Identifier:
                    builder.Append(((NamedWrapper)token).Name());
                    break;
                case TokenKind.Number:
                case TokenKind.Dimension:
                    LayoutMetrics7 number = (LayoutMetrics7)token;
                    // Only numbers for which IsRounded holds are accepted; any other number aborts
                    // with null.
                    if (!number.IsRounded())
                        return null;

                    // A positive number for which IsClosed holds gets an explicit '+' before its
                    // value.
                    if (number.IsClosed() && number.Weight() > 0d)
                        builder.Append('+');

                    builder.Append(NumberFormatter3.Format(number.Weight()));

                    if (token.Kind() == TokenKind.Dimension)
                        builder.Append(((UnitToken)number).GetUnit());
                    break;
                case TokenKind.Whitespace:
                    builder.Append(' ');
                    break;
                default:
                    return null;
            }
        }

        // Only space characters are trimmed, at both ends.
        int leading = 0;
        while (leading < builder.Length && builder[leading] == ' ')
            leading++;

        if (leading > 0)
            builder.Remove(0, leading);

        int trailing = 0;
        while (trailing < builder.Length && builder[builder.Length - 1 - trailing] == ' ')
            trailing++;

        if (trailing > 0)
            builder.Remove(builder.Length - trailing, trailing);

        string formula = StringHelper.ToLowerAscii(builder.ToString());
        if (formula.Length == 0)
            return null;

        // Two fixed keywords from the string table map directly to step 2 with offset 0 or 1.
        if (formula == StringTable2.Lookup(-2076430280))
            return new ArithmeticProgression(2, 0);

        if (formula == StringTable2.Lookup(-2076430283))
            return new ArithmeticProgression(2, 1);

        int nIndex = formula.IndexOf('n');
        if (nIndex >= 0)
        {
            string stepText = formula.Substring(0, nIndex);
            string offsetText = formula.Substring(nIndex + 1);

            // An empty step means 1, and a bare sign means 1 or -1, so "-n+3" gives step -1 and
            // offset 3. The offset part may have spaces around its sign, so "3n + 1" gives step 3
            // and offset 1.
            int step = stepText.Length > 0 ? ParseInteger(stepText, false, true) : 1;
            if (step == int.MinValue)
                return null;

            int offset = offsetText.Length > 0 ? ParseInteger(offsetText, true, false) : 0;
            if (offset == int.MinValue)
                return null;

            return new ArithmeticProgression(step, offset);
        }

        // Without 'n', the whole formula must be a signed integer, giving step 0 with that value
        // as the offset; "5" gives (0, 5).
        int value = ParseInteger(formula, false, false);
        if (value == int.MinValue)
            return null;

        return new ArithmeticProgression(0, value);
    }

    private static int ParseInteger(string text, bool allowSpaces, bool allowSignOnly)
    {
        // Returns the sign times the digits. When allowSignOnly is set and no digits follow the
        // sign, it returns the sign alone. It returns int.MinValue for empty text, missing digits
        // or a failed digit check.
        int position = 0;
        if (allowSpaces)
        {
            while (position < text.Length && text[position] == ' ')
                position++;
        }

        if (position >= text.Length)
            return int.MinValue;

        int sign = 1;
        if (text[position] == '+')
        {
            position++;
        }
        else if (text[position] == '-')
        {
            sign = -1;
            position++;
        }

        if (allowSpaces)
        {
            while (position < text.Length && text[position] == ' ')
                position++;
        }

        if (position >= text.Length)
            return allowSignOnly ? sign : int.MinValue;

        string digits = text.Substring(position);
        if (StringHelper.IsDigits(digits))
        {
            int number = NumberFormatter3.ParseInt(digits);
            // A negative parse result is treated as failure.
            if (number >= 0)
                return sign * number;
        }

        return int.MinValue;
    }
}
