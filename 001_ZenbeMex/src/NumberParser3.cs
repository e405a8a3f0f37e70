/*
 * Parses a string as a plain number that may have surrounding whitespace, a leading minus sign,
 * and the current currency symbol before or after the digits. It records what it found as
 * NumberFlags2 bits plus two counters. The constructor runs Parse, which resets all state first,
 * so each instance reflects only its last input. Every public query reads the flags or counters
 * that Parse left behind, and Valid is set only when the whole trimmed text was consumed.
 */
using System;

internal sealed class NumberParser3
{
    private int numericLength;

    private int digitCount;

    /// <summary>
    /// Finding any of these after the sign and prefix symbol stops parsing; because '-' is among
    /// them, only the single leading minus is allowed.
    /// </summary>
    private static readonly char[] OperatorChars = "+-*/%^=><".ToCharArray();

    private string text;

    private NumberFlags2 flags;

    public bool HasLeadingWhitespace()
    {
        return (Flags() & NumberFlags2.LeadingWhitespace) == NumberFlags2.LeadingWhitespace;
    }

    public bool HasTrailingWhitespace()
    {
        return (Flags() & NumberFlags2.TrailingWhitespace) == NumberFlags2.TrailingWhitespace;
    }

    public bool IsValid()
    {
        return (Flags() & NumberFlags2.Valid) == NumberFlags2.Valid;
    }

    public bool HasDecimalPoint()
    {
        return (Flags() & NumberFlags2.DecimalPoint) == NumberFlags2.DecimalPoint;
    }

    public bool IsNegative()
    {
        return (Flags() & NumberFlags2.Negative) == NumberFlags2.Negative;
    }

    public bool HasPrefixSymbol()
    {
        return (Flags() & NumberFlags2.PrefixSymbol) == NumberFlags2.PrefixSymbol;
    }

    public bool HasSuffixSymbol()
    {
        return (Flags() & NumberFlags2.SuffixSymbol) == NumberFlags2.SuffixSymbol;
    }

    public bool HasOperatorChars()
    {
        return (Flags() & NumberFlags2.OperatorChars) == NumberFlags2.OperatorChars;
    }

    public int NumericLength()
    {
        return numericLength;
    }

    private void SetNumericLength(int d)
    {
        numericLength = d;
    }

    public int DigitCount()
    {
        return digitCount;
    }

    private void SetDigitCount(int d)
    {
        digitCount = d;
    }

    public string Text()
    {
        return text;
    }

    private void SetText(string d)
    {
        text = d;
    }

    internal void Parse(string d)
    {
        // State is reset before any check so that a rejected input never keeps flags or counts
        // from an earlier call.
        SetFlags(NumberFlags2.None);
        SetNumericLength(0);
        SetDigitCount(0);
        if (!StringHelper.dwlf(d))
        {
            SetText(string.Empty);
            return;
        }

        // Whitespace is detected on the untrimmed input; later rejections that set None clear
        // these flags again.
        if (StringHelper.dwld(d[0]))
        {
            SetFlags(Flags() | NumberFlags2.LeadingWhitespace);
        }

        if (StringHelper.dwld(d[d.Length - 1]))
        {
            SetFlags(Flags() | NumberFlags2.TrailingWhitespace);
        }

        SetText(d.Trim());
        if (Text().Length < 1)
        {
            SetFlags(NumberFlags2.None);
            return;
        }

        int num = 0;
        if (Text()[num] == '-')
        {
            if (Text().Length < 2)
            {
                SetFlags(NumberFlags2.None);
                return;
            }

            SetFlags(Flags() | NumberFlags2.Negative);
            num++;
        }

        string text = FormatHelper.CurrencySymbol();
        // The symbol is matched ordinally right after the optional minus, and a text holding only
        // the sign and symbol is rejected.
        if (num + text.Length <= Text().Length && Text().Substring(num, text.Length).Equals(text, StringComparison.Ordinal))
        {
            num += text.Length;
            if (num == Text().Length)
            {
                SetFlags(NumberFlags2.None);
                return;
            }

            SetFlags(Flags() | NumberFlags2.PrefixSymbol);
        }

        int num2 = num;
        char c = FormatHelper.DecimalSeparatorChar();
        string text2 = Text();
        // Counts the digit run from index 0 of the trimmed text, not from num: "12.5" gives 2,
        // while "-12" gives 0.
        for (int i = 0; i < text2.Length && char.IsDigit(text2[i]); i++)
        {
            int num3 = DigitCount();
            SetDigitCount(num3 + 1);
        }

        // Returns with OperatorChars set but without Valid, so NumericLength stays 0.
        if (Text().IndexOfAny(OperatorChars, num, Text().Length - num) != -1)
        {
            SetFlags(Flags() | NumberFlags2.OperatorChars);
            return;
        }

        // Consumes digits and at most one decimal separator; once DecimalPoint is set the
        // separator no longer matches, so a second one ends the loop.
        while (num < Text().Length && (char.IsDigit(Text(), num) || (!HasDecimalPoint() && Text()[num] == c)))
        {
            if (Text()[num] == c)
            {
                SetFlags(Flags() | NumberFlags2.DecimalPoint);
                SetNumericLength(num - num2);
                // A separator with no integer digits before it must be followed by a digit: ".5"
                // is accepted with NumericLength 0, while "." or ".x" is rejected.
                if (NumericLength() == 0 && (num == Text().Length - 1 || !char.IsDigit(Text(), num + 1)))
                {
                    SetFlags(NumberFlags2.None);
                    return;
                }
            }

            num++;
        }

        // Without a separator, NumericLength is the whole digit run after the sign and prefix: for
        // "-123", num2 is 1 and num ends at 4, giving 3.
        if (!HasDecimalPoint())
        {
            SetNumericLength(num - num2);
        }

        if (num < Text().Length)
        {
            // Leftover text is accepted only when it is exactly the currency symbol and no prefix
            // symbol was used; anything else clears all flags and the length.
            if (!HasPrefixSymbol() && Text().Length - num == text.Length && Text().Substring(num).Equals(text, StringComparison.Ordinal))
            {
                SetFlags(Flags() | NumberFlags2.SuffixSymbol);
            }
            else
            {
                SetFlags(NumberFlags2.None);
                SetNumericLength(0);
                return;
            }
        }

        SetFlags(Flags() | NumberFlags2.Valid);
    }

    internal NumberFlags2 Flags()
    {
        return flags;
    }

    private void SetFlags(NumberFlags2 d)
    {
        flags = d;
    }

    public NumberParser3(string d)
    {
        Parse(d);
    }
}
