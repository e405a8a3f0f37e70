/*
 * Splits its source into sign tokens and numbers with an optional letter or percent suffix,
 * returning integer codes. ScanToken looks at the current character. For a digit or a leading '.',
 * it hands off to ScanNumber or ScanDigits, which consume the digits and call ScanKeyword to
 * classify what follows. A suffix counts only when it runs to the end of the input; any other
 * trailing text becomes one catch-all code. GetLookahead reports how many characters the sign or
 * suffix of the last token covered.
 */
using System;

internal sealed class DateTokenLexer : TextScanner
{
    public DateTokenLexer(IVariantArray source) : base(source)
    {
    }

    protected override void ScanToken()
    {
        try
        {
            // -1 marks the end of input. The scanning methods treat ReadChar's return value and
            // Current as the same, newly reached character.
            int num = this.Current;
            if (num == -1)
            {
                this.Token = -1;
                return;
            }
            switch (num)
            {
                // '+' (0x2b) and '-' (0x2d) become tokens 1 and 2 and are consumed alone; they are
                // not joined to the number that follows.
                case 0x2b:
                    this.Token = 1;
                    this.ReadChar();
                    return;

                case 0x2d:
                    this.Token = 2;
                    this.ReadChar();
                    return;

                // A '.' followed by a digit starts a number with no integer part, such as ".5";
                // ScanDigits then reads the rest as the fraction. A '.' followed by anything else
                // yields token 0x2b, and only the dot is consumed.
                case 0x2e:
                    {
                        int next = this.ReadChar();
                        if ((next >= 0x30) && (next <= 0x39))
                        {
                            this.Token = this.ScanDigits();
                            return;
                        }
                        this.Token = 0x2b;
                        return;
                    }

                case 0x30:
                case 0x31:
                case 0x32:
                case 0x33:
                case 0x34:
                case 0x35:
                case 0x36:
                case 0x37:
                case 0x38:
                case 0x39:
                    this.Token = this.ScanNumber();
                    return;
            }
        }
        catch (Exception exception)
        {
            // Any exception raised while scanning is rethrown wrapped by ErrorFactory. This
            // includes the one ScanNumber throws for a '.' with no digit after it.
            throw ErrorFactory.Create(exception);
        }
    }

    /// <summary>
    /// Reads the integer digits, then either classifies a suffix directly or, after a '.', requires
    /// at least one digit and continues with the fraction. Passing true tells ScanKeyword that no
    /// fraction was read, so "12" alone returns 13, while "1.5" returns 14 through ScanDigits. A
    /// '.' not followed by a digit, as in "1." or "1.x", throws.
    /// </summary>
    internal int ScanNumber()
    {
        int num;
        do
        {
            num = this.ReadChar();
        }
        while ((num >= 0x30) && (num <= 0x39));
        if (num != 0x2e)
        {
            return this.ScanKeyword(true);
        }
        int next = this.ReadChar();
        if ((next < 0x30) || (next > 0x39))
        {
            throw ErrorFactory.Create(this.GetSource());
        }
        return this.ScanDigits();
    }

    /// <summary>
    /// Reads the rest of a fraction whose first digit has already been read, then classifies the
    /// suffix with false, meaning a fraction was present.
    /// </summary>
    internal int ScanDigits()
    {
        int num;
        do
        {
            num = this.ReadChar();
        }
        while ((num >= 0x30) && (num <= 0x39));
        return this.ScanKeyword(false);
    }

    /// <summary>
    /// Matches the suffix case-insensitively, with one nested switch per character. Each recognized
    /// suffix returns its code only if the input ends right after it. Every mismatch, and every
    /// recognized suffix followed by more characters, falls out of the switch to the shared tail
    /// below.
    /// </summary>
    internal int ScanKeyword(bool isDecimal)
    {
        int first = this.Current;
        // Recognized suffixes, in upper or lower case: '%', ch, cm, deg, dpi, dpcm, dppx, em, ex,
        // grad, hz, in, khz, mm, ms, pc, pt, px, s, rad and rem.
        switch (this.Current)
        {
            case 0x25:
                this.ReadChar();
                if (this.Current == -1)
                {
                    return 0x17;
                }
                break;

            case 0x43:
            case 0x63:
                switch (this.ReadChar())
                {
                    case 0x48:
                    case 0x68:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 0x31;
                        }
                        break;

                    case 0x4d:
                    case 0x6d:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 0x13;
                        }
                        break;
                }
                break;

            case 0x44:
            case 100:
                switch (this.ReadChar())
                {
                    case 0x45:
                    case 0x65:
                        {
                            int third = this.ReadChar();
                            if ((third != 0x47) && (third != 0x67))
                            {
                                break;
                            }
                            this.ReadChar();
                            if (this.Current == -1)
                            {
                                return 0x1c;
                            }
                            break;
                        }
                    // After 'd' and 'p', the third letter picks among dpi, dpcm and dppx.
                    case 80:
                    case 0x70:
                        {
                            int third = this.ReadChar();
                            switch (third)
                            {
                                case 0x49:
                                case 0x69:
                                    this.ReadChar();
                                    if (this.Current == -1)
                                    {
                                        return 0x2c;
                                    }
                                    break;

                                case 0x43:
                                case 0x63:
                                    {
                                        int fourth = this.ReadChar();
                                        if ((fourth != 0x4d) && (fourth != 0x6d))
                                        {
                                            break;
                                        }
                                        this.ReadChar();
                                        if (this.Current == -1)
                                        {
                                            return 0x2d;
                                        }
                                        break;
                                    }
                                case 80:
                                case 0x70:
                                    {
                                        int fourth = this.ReadChar();
                                        if ((fourth != 0x58) && (fourth != 0x78))
                                        {
                                            break;
                                        }
                                        this.ReadChar();
                                        if (this.Current == -1)
                                        {
                                            return 0x2e;
                                        }
                                        break;
                                    }
                            }
                            break;
                        }
                }
                break;

            case 0x45:
            case 0x65:
                switch (this.ReadChar())
                {
                    case 0x4d:
                    case 0x6d:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 15;
                        }
                        break;

                    case 0x58:
                    case 0x78:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 0x10;
                        }
                        break;
                }
                break;

            case 0x47:
            case 0x67:
                {
                    int second = this.ReadChar();
                    if ((second != 0x52) && (second != 0x72))
                    {
                        break;
                    }
                    int third = this.ReadChar();
                    if ((third != 0x41) && (third != 0x61))
                    {
                        break;
                    }
                    int fourth = this.ReadChar();
                    if ((fourth != 0x44) && (fourth != 100))
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.Current == -1)
                    {
                        return 0x1d;
                    }
                    break;
                }
            case 0x48:
            case 0x68:
                {
                    int second = this.ReadChar();
                    if ((second != 90) && (second != 0x7a))
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.Current == -1)
                    {
                        return 0x21;
                    }
                    break;
                }
            case 0x49:
            case 0x69:
                {
                    int second = this.ReadChar();
                    if ((second != 0x4e) && (second != 110))
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.Current == -1)
                    {
                        return 0x12;
                    }
                    break;
                }
            case 0x4b:
            case 0x6b:
                {
                    int second = this.ReadChar();
                    if ((second != 0x48) && (second != 0x68))
                    {
                        break;
                    }
                    int third = this.ReadChar();
                    if ((third != 90) && (third != 0x7a))
                    {
                        break;
                    }
                    this.ReadChar();
                    if (this.Current == -1)
                    {
                        return 0x22;
                    }
                    break;
                }
            case 0x4d:
            case 0x6d:
                switch (this.ReadChar())
                {
                    case 0x4d:
                    case 0x6d:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 20;
                        }
                        break;

                    case 0x53:
                    case 0x73:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 0x1f;
                        }
                        break;
                }
                break;

            // For "12px", ScanNumber stops at 'p', this case reads 'x', the next read reaches the
            // end and 0x11 is returned. "12pxa" instead falls through and returns 42.
            case 80:
            case 0x70:
                switch (this.ReadChar())
                {
                    case 0x43:
                    case 0x63:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 0x16;
                        }
                        break;

                    case 0x54:
                    case 0x74:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 0x15;
                        }
                        break;

                    case 0x58:
                    case 0x78:
                        this.ReadChar();
                        if (this.Current == -1)
                        {
                            return 0x11;
                        }
                        break;
                }
                break;

            // 's' is a one-letter suffix, accepted only when the input ends right after it, so
            // "10sec" gives 42 rather than the 's' code.
            case 0x53:
            case 0x73:
                this.ReadChar();
                if (this.Current == -1)
                {
                    return 0x20;
                }
                break;

            case 0x52:
            case 0x72:
                switch (this.ReadChar())
                {
                    case 0x41:
                    case 0x61:
                        {
                            int third = this.ReadChar();
                            if ((third != 0x44) && (third != 100))
                            {
                                break;
                            }
                            this.ReadChar();
                            if (this.Current == -1)
                            {
                                return 30;
                            }
                            break;
                        }
                    case 0x45:
                    case 0x65:
                        {
                            int third = this.ReadChar();
                            if ((third != 0x4d) && (third != 0x6d))
                            {
                                break;
                            }
                            this.ReadChar();
                            if (this.Current == -1)
                            {
                                return 0x30;
                            }
                            break;
                        }
                }
                break;
        }
        // first is the character that followed the digits. -1 means the number ended the input
        // with no suffix, giving 13 without a fraction and 14 with one.
        if (first == -1)
        {
            return (isDecimal ? 13 : 14);
        }
        // ReadToEnd is called on the remaining input before code 42 is returned, for any
        // unrecognized suffix or one followed by more text.
        this.ReadToEnd();
        return 42;
    }

    /// <summary>
    /// Returns the character count of the sign or suffix behind the current token. That is 1 for
    /// '+', '-', '%' and 's'; 2 for two-letter suffixes such as px or em; 3 for deg, dpi, khz, rad
    /// and rem; and 4 for grad, dpcm and dppx. It is 0 for plain numbers, the lone '.' token, the
    /// catch-all and end of input.
    /// </summary>
    protected override int GetLookahead()
    {
        int num = 0;
        switch (this.Token)
        {
            case 1:
            case 2:
            case 0x17:
            case 0x20:
                num++;
                break;

            case 15:
            case 0x10:
            case 0x11:
            case 0x12:
            case 0x13:
            case 20:
            case 0x15:
            case 0x16:
            case 0x1f:
            case 0x21:
            case 0x31:
                num += 2;
                break;

            case 0x1c:
            case 30:
            case 0x22:
            case 0x2c:
            case 0x30:
                num += 3;
                break;

            case 0x1d:
            case 0x2d:
            case 0x2e:
                num += 4;
                break;
        }
        return num;
    }
}
