/*
 * Reads identifiers, escape sequences, numbers and runs up to a closing parenthesis from a
 * TextSource2 cursor, leaving the cursor just past what was read. ReadIdentifier and
 * SkipToCloseParen both pass escape sequences to ReadUnicodeEscape, which consumes the hex digits
 * and one following blank. ReadNumber walks through the sign, digits, fraction and exponent, then
 * parses the consumed span as an int or a float.
 */
using System;

internal static class IdentReader
{
    /// <summary>
    /// Expects the cursor to sit after the escape introducer. Reads one to six hex digits and
    /// returns the matching char; if the first char is not a hex digit, that char itself is
    /// returned.
    /// </summary>
    internal static char ReadUnicodeEscape(TextSource2 source)
    {
        uint codePoint;
        char first = source.Next();
        // When Next yields U+FFFF, U+FFFD is returned and nothing more is read.
        if (first == 65535)
        {
            return '�';
        }

        if (!CharTests.IsHexDigit(first))
        {
            return first;
        }

        System.Text.StringBuilder digits = StringBuilderPool2.Rent(10);
        digits.Append(first);
        // The first digit plus up to five more gives at most six hex digits; a non-digit is pushed
        // back with Back(1) so the caller still sees it.
        for (int i = 1; (i <= 5); i++)
        {
            char next = source.Next();
            if (CharTests.IsHexDigit(next))
            {
                digits.Append(next);
                continue;
            }

            source.Back(1);
            break;
        }
        // One blank after the digits belongs to the escape and is consumed, so "2F x" yields '/'
        // and leaves the cursor at 'x'.
        if (CharTests.IsBlank(source.Peek()))
        {
            source.Next();
        }
        codePoint = uint.Parse(digits.ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
        // Zero, values above U+10FFFF and the surrogate range D800 to DFFF all become U+FFFD.
        if ((codePoint == 0u) || (codePoint > 1114111u) || ((codePoint >= 55296u) && (codePoint <= 57343u)))
        {
            return '�';
        }

        return (char) codePoint;
    }

    /// <summary>
    /// Collects identifier characters and decoded escapes until it meets some other character,
    /// which is stepped back over, or until the source ends. The pooled builder is returned as the
    /// resulting string.
    /// </summary>
    internal static string ReadIdentifier(TextSource2 source)
    {
        System.Text.StringBuilder builder = StringBuilderPool2.Rent();
        do
        {
            char current = source.Next();
            if (CharTests.IsIdentifierPart(current))
            {
                builder.Append(current);
                continue;
            }

            // When the current char and the next one form an escape start, ReadUnicodeEscape
            // decodes the escape and its char is appended as is, even if it is not an identifier
            // part.
            if (EscapeRules.IsIdentifierStart(current, source.Peek()))
            {
                char escaped = ReadUnicodeEscape(source);
                builder.Append(escaped);
                continue;
            }

            source.Back(1);
            break;
        }
        while (!(source.IsAtEnd()));
        return StringBuilderPool2.Return(builder);
    }

    /// <summary>
    /// Consumes an optional sign, digits, an optional fraction and an optional exponent. It then
    /// parses the span from start + 1 to the final position using the invariant culture.
    /// </summary>
    internal static NumericValue2 ReadNumber(TextSource2 source)
    {
        SubstringView text;
        bool isInteger;
        NumericValue2.SignKind sign;
        char first, current;
        NumericValue2 result;
        int start = source.GetPosition();
        isInteger = true;
        sign = NumericValue2.SignKind.Absent;
        first = source.Peek();
        if (first == '+')
        {
            sign = NumericValue2.SignKind.Plus;
            source.Next();
        }
        else
        {
            if (first == '-')
            {
                sign = NumericValue2.SignKind.Minus;
                source.Next();
            }
        }
        for (current = source.Peek(); CharTests.IsDecimalDigit(current); current = source.Peek())
        {
            source.Next();
        }
        char dot = source.PeekAhead(1);
        char afterDot = source.PeekAhead(2);
        // A dot counts only when a digit follows it, so "5." stops before the dot and stays an
        // integer.
        if ((dot == '.') && CharTests.IsDecimalDigit(afterDot))
        {
            source.Advance(2);
            isInteger = false;
            for (current = source.Peek(); CharTests.IsDecimalDigit(current); current = source.Peek())
            {
                source.Next();
            }
        }
        char exponent = source.PeekAhead(1);
        char exponentNext = source.PeekAhead(2);
        char exponentDigit = source.PeekAhead(3);
        // An exponent marker followed by a digit, or by a sign and then a digit, makes the number
        // a float, as in "1e5" or "2E-3". Advance skips the marker and sign before the trailing
        // digits are read.
        if ((exponent == 'E') || (exponent == 'e'))
        {
            if (((exponentNext == '-') || (exponentNext == '+')) && CharTests.IsDecimalDigit(exponentDigit))
            {
                source.Advance(3);
                isInteger = false;
            }
            else if (CharTests.IsDecimalDigit(exponentNext))
            {
                source.Advance(2);
                isInteger = false;
            }
            for (current = source.Peek(); CharTests.IsDecimalDigit(current); current = source.Peek())
            {
                source.Next();
            }
        }
        text = SubstringView.CreateBetween(source.GetText(), start + 1, source.GetPosition());
        // An integer span that int.TryParse rejects, such as one beyond Int32 range, raises
        // InvalidOperationException instead of falling back to float.
        if (isInteger)
        {
            int integerValue;
            if (int.TryParse(text.GetValue(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out integerValue))
            {
                result = NumericValue2.Create(integerValue, text, sign);
            }
            else
            {
                throw new System.InvalidOperationException(string.Format("Internal error - cannot properly parse a string \'{0}\' to the Integer number", text.GetValue()));
            }
        }
        else
        {
            float floatValue;
            if (float.TryParse(text.GetValue(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatValue))
            {
                result = NumericValue2.Create(floatValue, text, sign);
            }
            else
            {
                throw new System.InvalidOperationException(string.Format("Internal error - cannot properly parse a string \'{0}\' to the Float number", text.GetValue()));
            }
        }
        return result;
    }

    /// <summary>
    /// Consumes characters up to and including ')' or U+FFFF, or until the source ends. Escapes are
    /// decoded and discarded, so an escaped parenthesis does not end the scan.
    /// </summary>
    internal static void SkipToCloseParen(TextSource2 source)
    {
        if (source.IsAtEnd())
        {
            return;
        }
        char current = source.Next();
        while (!source.IsAtEnd())
        {
            if ((current == 65535) || (current == ')'))
            {
                return;
            }

            if (EscapeRules.IsIdentifierStart(current, source.PeekAhead(1)))
            {
                ReadUnicodeEscape(source);
            }

            current = source.Next();
        }
    }
}
