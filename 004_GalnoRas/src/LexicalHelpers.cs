/*
 * Tokenizer helpers that read escapes, names and numbers from a StringCursor and skip to a closing
 * parenthesis. ReadName and SkipToCloseParen pass escapes to ReadCharEscape, which leaves the
 * cursor just after the escape. ReadName and ReadCharEscape rewind one after reading a character
 * they do not take, while ReadNumber peeks before consuming.
 */
using System;
using System.Globalization;

using GalnoRas.Parser.Exceptions;

internal static class LexicalHelpers
{
    internal static char ReadCharEscape(StringCursor src)
    {
        var ch = src.ReadChar();
        if (ch == '\uffff')
            return '\uFFFD';
        if (!CharClassifier.IsHexDigit(ch))
            return ch;

        var value = StringBuilderPool.Acquire(10);

        value.Append(ch);

        for (var i = 1; i <= 5; ++i)
        {
            var ch2 = src.ReadChar();
            if (CharClassifier.IsHexDigit(ch2))
                value.Append(ch2);
            else
            {
                // Puts the non-hex character back so the caller reads it next.
                src.Rewind(1);
                break;
            }
        }

        if (CharClassifier.IsWhiteSpace(src.PeekChar()))
            src.ReadChar();

        var number = uint.Parse(value.ToString(), NumberStyles.AllowHexSpecifier);

        if (number == 0 || number > 0x10ffffU || number >= 0xd800 && number <= 0xdfff)
            return '\uFFFD';
        return (char)number;
    }

    /// <summary>
    /// Collects name characters and decoded escapes; the first other character is put back and ends
    /// the name, as does end of input.
    /// </summary>
    internal static string ReadName(StringCursor src)
    {
        var unicodeSequence = StringBuilderPool.Acquire();
        do
        {
            char currentChar = src.ReadChar();

            if (CharClassifier.IsNameChar(currentChar))
            {
                unicodeSequence.Append(currentChar);
                continue;
            }
            if (CharRules.IsEscapedChar(currentChar, src.PeekChar()))
            {
                char resultChar = ReadCharEscape(src);
                unicodeSequence.Append(resultChar);
                continue;
            }
            src.Rewind(1);
            break;
        }
        while (!src.AtEnd());


        return StringBuilderPool.GetStringAndRelease(unicodeSequence);
    }

    /// <summary>
    /// Scans an optional sign and digits. A fraction is taken only when '.' is followed by a digit,
    /// and an exponent only when 'e' or 'E' is followed by a digit or a signed digit. The text,
    /// sign included, is parsed with invariant culture, e.g. "12.5e-3" as a float, while "12e"
    /// leaves the 'e' unread and gives integer 12. An integer outside int range, such as
    /// 3000000000, throws InvalidOperationException.
    /// </summary>
    internal static NumericValue ReadNumber(StringCursor src)
    {
        var start = src.PreviousIndex();
        var isInteger = true;
        var sign = NumericValue.Sign2.Absent;

        char signChar = src.PeekChar();
        if (signChar == '+')
        {
            sign = NumericValue.Sign2.Plus;
            src.ReadChar();
        }
        else if (signChar == '-')
        {
            sign = NumericValue.Sign2.Minus;
            src.ReadChar();
        }

        for (var ch = src.PeekChar(); CharClassifier.IsDecimalDigit(ch); ch = src.PeekChar())
            src.ReadChar();

        var dot = src.PeekAt(1);
        var followingChar = src.PeekAt(2);
        if (dot == '.' && CharClassifier.IsDecimalDigit(followingChar))
        {
            src.Skip(2);
            isInteger = false;

            for (var ch = src.PeekChar(); CharClassifier.IsDecimalDigit(ch); ch = src.PeekChar())
                src.ReadChar();  // skipping digits
        }

        var charExpSign = src.PeekAt(1);
        var exponentChar = src.PeekAt(2);
        var followingExponentDigit = src.PeekAt(3);
        if (charExpSign == 'E' || charExpSign == 'e')
        {// Possible exponent
            if (exponentChar == '-' || exponentChar == '+')  // Explicitly signed exponent
            {
                if (CharClassifier.IsDecimalDigit(followingExponentDigit))
                {
                    src.Skip(3);
                    isInteger = false;
                }
            }
            else if (CharClassifier.IsDecimalDigit(exponentChar))
            {
                src.Skip(2);
                isInteger = false;
            }

            // When the 'e' was not consumed the next character is not a digit, so this loop reads
            // nothing.
            for (var ch = src.PeekChar(); CharClassifier.IsDecimalDigit(ch); ch = src.PeekChar())
                src.ReadChar();  // skipping exponent digits
        }

        var storage = SubString.CreateBetween(src.GetSource(), start + 1, src.PreviousIndex());

        if (isInteger)
        {
            int value;
            if (int.TryParse(storage.GetValue(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return NumericValue.Create(value, storage, sign);
            throw new InvalidOperationException(string.Format("Internal error - cannot properly parse a string '{0}' to the Integer number", storage.GetValue()));
        }
        else
        {
            float value;
            if (float.TryParse(storage.GetValue(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return NumericValue.Create(value, storage, sign);
            throw new InvalidOperationException(string.Format("Internal error - cannot properly parse a string '{0}' to the Float number", storage.GetValue()));
        }
    }

    /// <summary>
    /// Consumes up to and including ')' or the end marker. Escapes are decoded and discarded, so an
    /// escaped ')' does not end the skip.
    /// </summary>
    internal static void SkipToCloseParen(StringCursor src)
    {
        if (src.AtEnd())
            return;

        var curChar = src.ReadChar();

        while (!src.AtEnd())
        {
            if (curChar == '\uffff' || curChar == ')')
                return;
            if (CharRules.IsEscapedChar(curChar, src.PeekAt(1)))
                ReadCharEscape(src);
            curChar = src.ReadChar();
        }
    }
}
