/*
 * Splits character input into tokens: a '+' or '-' sign, a number with an optional
 * case-insensitive letter or '%' suffix, or a lone '.'. ReadNextToken dispatches on the current
 * character and stores a kind in TokenKind. Digits go through ReadDecimal, and from there to
 * ReadDigits after a '.'. Both end in ReadUnitToken, which matches a suffix that must run to the
 * end of the input. GetTrailingLength then reports how many trailing characters the matched suffix
 * or sign occupies for the current TokenKind.
 */
using System;

internal sealed class TokenScanner2 : StringScanner
{
    /// <summary>
    /// At end of input the kind is -1. Characters outside the cases below leave TokenKind as it was
    /// and consume nothing.
    /// </summary>
    protected override void ReadNextToken()
    {
        try
        {
            int ch = this.CurrentChar;
            if (ch == -1) // EOF
            {
                this.TokenKind = -1;
                return;
            }

            switch (ch)
            {
                // A sign becomes its own token, kind 1 or 2, rather than part of the following
                // number.
                case 43: // '+'
                    this.TokenKind = 1;
                    this.ReadChar();
                    break;
                case 45: // '-'
                    this.TokenKind = 2;
                    this.ReadChar();
                    break;
                // The number starts at this digit. ReadDecimal consumes it, any fraction and any
                // suffix, and returns the kind.
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                case 55:
                case 56:
                case 57: // '0'..'9'
                    this.TokenKind = this.ReadDecimal();
                    break;
                case 46: // '.'
                    // This moves past the '.'; a non-digit after it is left for the next token,
                    // and a lone '.' yields kind 43.
                    int num = this.ReadChar();
                    if (num >= 48 && num <= 57)
                    {
                        this.TokenKind = this.ReadDigits();
                    }
                    else
                    {
                        this.TokenKind = 43;
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            // Any failure during the reads, including a throw from ReadDecimal, is passed to
            // ErrorFactory.CreateException and that result is thrown.
            throw ErrorFactory.CreateException(ex);
        }
    }

    /// <summary>
    /// Reads digits until a non-digit. With no '.', the rest goes to ReadUnitToken(true). A '.'
    /// must be followed by a digit, and the fraction then goes to ReadDigits. For example, "12.5px"
    /// reads 1, 2, '.', 5, then ReadDigits stops at 'p' and ReadUnitToken(false) returns 17.
    /// </summary>
    internal int ReadDecimal()
    {
        while (true)
        {
            int num = this.ReadChar();
            if (num != 46)
            {
                if (num >= 48 && num <= 57)
                {
                    continue;
                }
                return this.ReadUnitToken(true);
            }
            break;
        }
        int num2 = this.ReadChar();
        if (num2 >= 48 && num2 <= 57)
        {
            return this.ReadDigits();
        }
        // A '.' with no digit after it, as in "12." or "3.e", throws.
        throw ErrorFactory.CreateException(this.GetSource());
    }

    /// <summary>
    /// Skips the remaining fraction digits, then reads an optional suffix with dbl false.
    /// </summary>
    internal int ReadDigits()
    {
        while (true)
        {
            int num = this.ReadChar();
            if (num >= 48 && num <= 57)
            {
                continue;
            }
            break;
        }
        return this.ReadUnitToken(false);
    }

    /// <summary>
    /// Matches the suffix starting at the current character, checking both letter cases. A kind for
    /// the suffix is returned only when end of input (-1) follows its last character. With no
    /// suffix at all, the result is 13 when dbl is true (ReadDecimal, no '.') and 14 when false
    /// (ReadDigits).
    /// </summary>
    internal int ReadUnitToken(bool dbl)
    {
        int num = this.CurrentChar;
        if (num != 37)
        {
            switch (num)
            {
                // "cm" gives 19 and "ch" gives 49.
                case 67: // 'C'
                case 99: // 'c'
                    int num5 = this.ReadChar();
                    if (num5 != 77 && num5 != 109)
                    {
                        if (num5 != 72 && num5 != 104)
                        {
                            break;
                        }
                        this.ReadChar();
                        if (this.CurrentChar == -1)
                        {
                            return 49;
                        }
                        break;
                    }
                    this.ReadChar();
                    if (this.CurrentChar == -1)
                    {
                        return 19;
                    }
                    break;
                // "deg" gives 28, "dpi" 44, "dpcm" 45 and "dppx" 46. Any other letter after 'd'
                // breaks out to the fallback below.
                case 68: // 'D'
                case 100: // 'd'
                    num5 = this.ReadChar();
                    if (num5 != 69 && num5 != 101)
                    {
                        if (num5 != 80 && num5 != 112)
                        {
                            break;
                        }
                        num5 = this.ReadChar();
                        if (num5 != 73 && num5 != 105)
                        {
                            if (num5 != 67 && num5 != 99)
                            {
                                if (num5 != 80 && num5 != 112)
                                {
                                    break;
                                }
                                num5 = this.ReadChar();
                                if (num5 != 88 && num5 != 120)
                                {
                                    break;
                                }
                                this.ReadChar();
                                if (this.CurrentChar == -1)
                                {
                                    return 46;
                                }
                                break;
                            }
                            else
                            {
                                num5 = this.ReadChar();
                                if (num5 != 77 && num5 != 109)
                                {
                                    break;
                                }
                                this.ReadChar();
                                if (this.CurrentChar == -1)
                                {
                                    return 45;
                                }
                                break;
                            }
                        }
                        else
                        {
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 44;
                            }
                            break;
                        }
                    }
                    else
                    {
                        num5 = this.ReadChar();
                        if (num5 != 71 && num5 != 103)
                        {
                            break;
                        }
                        this.ReadChar();
                        if (this.CurrentChar == -1)
                        {
                            return 28;
                        }
                        break;
                    }
                // "em" gives 15 and "ex" gives 16.
                case 69: // 'E'
                case 101: // 'e'
                    num5 = this.ReadChar();
                    if (num5 != 77 && num5 != 109)
                    {
                        if (num5 != 88 && num5 != 120)
                        {
                            break;
                        }
                        this.ReadChar();
                        if (this.CurrentChar == -1)
                        {
                            return 16;
                        }
                        break;
                    }
                    else
                    {
                        this.ReadChar();
                        if (this.CurrentChar == -1)
                        {
                            return 15;
                        }
                        break;
                    }
                // Only the full "grad" gives 29.
                case 71: // 'G'
                case 103: // 'g'
                    num5 = this.ReadChar();
                    if (num5 != 82 && num5 != 114)
                    {
                        break;
                    }
                    int ch = this.ReadChar();
                    if (ch != 65 && ch != 97)
                    {
                        break;
                    }
                    ch = this.ReadChar();
                    if (ch != 68 && ch != 100)
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.CurrentChar == -1)
                    {
                        return 29;
                    }
                    break;
                // "hz" gives 33.
                case 72: // 'H'
                case 104: // 'h'
                    num5 = this.ReadChar();
                    if (num5 != 90 && num5 != 122)
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.CurrentChar == -1)
                    {
                        return 33;
                    }
                    break;
                // "in" gives 18.
                case 73: // 'I'
                case 105: // 'i'
                    num5 = this.ReadChar();
                    if (num5 != 78 && num5 != 110)
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.CurrentChar == -1)
                    {
                        return 18;
                    }
                    break;
                // "khz" gives 34.
                case 75: // 'K'
                case 107: // 'k'
                    num5 = this.ReadChar();
                    if (num5 != 72 && num5 != 104)
                    {
                        break;
                    }
                    num5 = this.ReadChar();
                    if (num5 != 90 && num5 != 122)
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.CurrentChar == -1)
                    {
                        return 34;
                    }
                    break;
                // "mm" gives 20 and "ms" gives 31.
                case 77: // 'M'
                case 109: // 'm'
                    num5 = this.ReadChar();
                    switch (num5)
                    {
                        case 77:
                        case 109:
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 20;
                            }
                            break;
                        case 83:
                        case 115:
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 31;
                            }
                            break;
                    }
                    break;
                // "pc" gives 22, "pt" 21 and "px" 17.
                case 80: // 'P'
                case 112: // 'p'
                    num5 = this.ReadChar();
                    switch (num5)
                    {
                        case 67:
                        case 99:
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 22;
                            }
                            break;
                        case 84:
                        case 116:
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 21;
                            }
                            break;
                        case 88:
                        case 120:
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 17;
                            }
                            break;
                    }
                    break;
                // "rad" gives 30 and "rem" gives 48.
                case 82: // 'R'
                case 114: // 'r'
                    num5 = this.ReadChar();
                    switch (num5)
                    {
                        case 65:
                        case 97:
                            int num2 = this.ReadChar();
                            if (num2 != 68 && num2 != 100)
                            {
                                break;
                            }
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 30;
                            }
                            break;
                        case 69:
                        case 101:
                            num2 = this.ReadChar();
                            if (num2 != 77 && num2 != 109)
                            {
                                break;
                            }
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                return 48;
                            }
                            break;
                    }
                    break;
                // A single 's' gives 32.
                case 83: // 'S'
                case 115: // 's'
                    this.ReadChar();
                    if (this.CurrentChar == -1)
                    {
                        return 32;
                    }
                    break;
            }
        }
        else
        {
            // A '%' that ends the input gives 23.
            this.ReadChar();
            if (this.CurrentChar == -1)
            {
                return 23;
            }
        }
        // num still holds the first suffix character. Any suffix that was unknown, partly matched
        // or followed by more input reaches here, and ConsumeRemaining is called before returning
        // 42. For example, "5pxa" and "5q" both return 42.
        if (num != -1)
        {
            this.ConsumeRemaining();
            return 42;
        }
        if (!dbl)
        {
            return 14;
        }
        return 13;
    }

    /// <summary>
    /// For each suffix kind, the count equals the number of characters ReadUnitToken matched for
    /// it. For example, 29 ("grad") gives 4, 17 ("px") gives 2, and 1, 2 and 23 give 1 for the sign
    /// or '%'.
    /// </summary>
    protected override int GetTrailingLength()
    {
        int scale = 0;
        switch (this.TokenKind)
        {
            case 49:
                scale = 2;
                break;
            case 44:
            case 48:
                scale = 3;
                break;
            case 1:
            case 2:
            case 23:
            case 32:
                scale = 1;
                break;
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 31:
            case 33:
                scale = 2;
                break;
            case 28:
            case 30:
            case 34:
                scale = 3;
                break;
            case 29:
                scale = 4;
                break;
            // These listed kinds, like 13 and 14 for a plain number, and any unlisted kind such as
            // 42 or 43, give 0.
            case 3:
            case 4:
            case 24:
            case 5:
            case 25:
            case 6:
            case 7:
            case 8:
            case 9:
            case 26:
            case 10:
            case 11:
            case 27:
            case 12:
            case 13:
            case 14:
                break;
            case 45:
            case 46:
                scale = 4;
                break;
        }
        return scale;
    }
}
