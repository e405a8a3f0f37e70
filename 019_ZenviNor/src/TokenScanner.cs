/*
 * Classifies the text at the scanner's position and stores a numeric token code in bibt. The text
 * can be a sign, a number with an optional case-insensitive unit suffix, or a lone dot. ScanBody
 * dispatches on the first character; ScanNumber and ScanDigits consume integer and fractional
 * digits, then hand off to ScanUnit. ScanUnit matches the suffix, which counts only if it runs to
 * the end of input. GetTrailingLength reports how many characters the sign or suffix occupies for
 * the resulting code.
 */
using System;
internal sealed class TokenScanner : ScannerBase
{
    protected override void ScanBody()
    {
        try
        {
            int ch = current;
            // End of input gives token -1 without reading further.
            if (ch == -1)
            {
                bibt = -1;
                return;
            }
            // A plus or minus becomes code 1 or 2 and is consumed alone. A digit starts a number.
            // A dot followed by a digit is a number with no integer part, while a dot followed by
            // anything else becomes code 43.
            switch (ch)
            {
                case 43: // +
                    bibt = 1;
                    ReadChar();
                    break;
                case 45: // -
                    bibt = 2;
                    ReadChar();
                    break;
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                case 55:
                case 56:
                case 57:
                    bibt = ScanNumber();
                    break;
                case 46: // .
                {
                    int next = ReadChar();
                    if (next >= 48 && next <= 57)
                    {
                        bibt = ScanDigits();
                    }
                    else
                    {
                        bibt = 43;
                    }
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            throw CharTables.CreateError(ex);
        }
    }

    /// <summary>
    /// Entered with current on the first digit. After the integer digits, anything other than a dot
    /// goes to the suffix check as an integer. A dot must be followed by at least one digit, so
    /// "1." or "1.x" throws with the source text, while "1.5" continues in ScanDigits.
    /// </summary>
    internal int ScanNumber()
    {
        int ch = ReadChar();
        while (ch >= 48 && ch <= 57)
        {
            ch = ReadChar();
        }
        if (ch != 46)
        {
            return ScanUnit(true);
        }
        int next = ReadChar();
        if (next >= 48 && next <= 57)
        {
            return ScanDigits();
        }
        throw CharTables.CreateError(GetSourceText());
    }

    /// <summary>
    /// Entered with current on a digit already known to be one. The do-while steps past it and any
    /// further digits, then checks the suffix as a non-integer.
    /// </summary>
    internal int ScanDigits()
    {
        int ch;
        do
        {
            ch = ReadChar();
        }
        while (ch >= 48 && ch <= 57);
        return ScanUnit(false);
    }

    /// <summary>
    /// Entered with current on the first character after the digits. A suffix is recognized only if
    /// it matches case-insensitively and input ends right after it. For example, in "12px" the
    /// scanner reads p, then x, then end of input, which gives 17. An unknown suffix, or a known
    /// one followed by more characters, falls out of the switch.
    /// </summary>
    internal int ScanUnit(bool isInteger)
    {
        int next;
        int first = current;
        switch (current)
        {
            // % gives 23 only when it is the last character; "5%x" falls through.
            case 37: // %
                ReadChar();
                if (current == -1)
                {
                    return 23;
                }
                break;
            case 67: // C
            case 99: // c
                switch (ReadChar())
                {
                    case 72: // H
                    case 104: // h
                        ReadChar();
                        if (current == -1)
                        {
                            return 49;
                        }
                        break;
                    case 77: // M
                    case 109: // m
                        ReadChar();
                        if (current == -1)
                        {
                            return 19;
                        }
                        break;
                }
                break;
            case 68: // D
            case 100: // d
                switch (ReadChar())
                {
                    case 69: // E
                    case 101: // e
                        next = ReadChar();
                        // deg is recognized only with all three letters, so "12de" falls through.
                        if (next == 71 || next == 103)
                        {
                            ReadChar();
                            if (current == -1)
                            {
                                return 28;
                            }
                        }
                        break;
                    case 80: // P
                    case 112: // p
                        // After d and p, the third letter selects dpi (44), dpcm (45) or dppx
                        // (46).
                        switch (ReadChar())
                        {
                            case 73: // I
                            case 105: // i
                                ReadChar();
                                if (current == -1)
                                {
                                    return 44;
                                }
                                break;
                            case 67: // C
                            case 99: // c
                                next = ReadChar();
                                if (next == 77 || next == 109)
                                {
                                    ReadChar();
                                    if (current == -1)
                                    {
                                        return 45;
                                    }
                                }
                                break;
                            case 80: // P
                            case 112: // p
                                next = ReadChar();
                                if (next == 88 || next == 120)
                                {
                                    ReadChar();
                                    if (current == -1)
                                    {
                                        return 46;
                                    }
                                }
                                break;
                        }
                        break;
                }
                break;
            case 69: // E
            case 101: // e
                switch (ReadChar())
                {
                    case 77: // M
                    case 109: // m
                        ReadChar();
                        if (current == -1)
                        {
                            return 15;
                        }
                        break;
                    case 88: // X
                    case 120: // x
                        ReadChar();
                        if (current == -1)
                        {
                            return 16;
                        }
                        break;
                }
                break;
            case 71: // G
            case 103: // g
                // grad needs all four letters followed by end of input to give 29.
                next = ReadChar();
                if (next == 82 || next == 114)
                {
                    next = ReadChar();
                    if (next == 65 || next == 97)
                    {
                        next = ReadChar();
                        if (next == 68 || next == 100)
                        {
                            ReadChar();
                            if (current == -1)
                            {
                                return 29;
                            }
                        }
                    }
                }
                break;
            case 72: // H
            case 104: // h
                next = ReadChar();
                if (next == 90 || next == 122)
                {
                    ReadChar();
                    if (current == -1)
                    {
                        return 33;
                    }
                }
                break;
            case 73: // I
            case 105: // i
                next = ReadChar();
                if (next == 78 || next == 110)
                {
                    ReadChar();
                    if (current == -1)
                    {
                        return 18;
                    }
                }
                break;
            case 75: // K
            case 107: // k
                next = ReadChar();
                if (next == 72 || next == 104)
                {
                    next = ReadChar();
                    if (next == 90 || next == 122)
                    {
                        ReadChar();
                        if (current == -1)
                        {
                            return 34;
                        }
                    }
                }
                break;
            case 77: // M
            case 109: // m
                switch (ReadChar())
                {
                    case 77: // M
                    case 109: // m
                        ReadChar();
                        if (current == -1)
                        {
                            return 20;
                        }
                        break;
                    case 83: // S
                    case 115: // s
                        ReadChar();
                        if (current == -1)
                        {
                            return 31;
                        }
                        break;
                }
                break;
            case 80: // P
            case 112: // p
                switch (ReadChar())
                {
                    case 67: // C
                    case 99: // c
                        ReadChar();
                        if (current == -1)
                        {
                            return 22;
                        }
                        break;
                    case 84: // T
                    case 116: // t
                        ReadChar();
                        if (current == -1)
                        {
                            return 21;
                        }
                        break;
                    case 88: // X
                    case 120: // x
                        ReadChar();
                        if (current == -1)
                        {
                            return 17;
                        }
                        break;
                }
                break;
            case 82: // R
            case 114: // r
                switch (ReadChar())
                {
                    case 65: // A
                    case 97: // a
                        next = ReadChar();
                        if (next == 68 || next == 100)
                        {
                            ReadChar();
                            if (current == -1)
                            {
                                return 30;
                            }
                        }
                        break;
                    case 69: // E
                    case 101: // e
                        next = ReadChar();
                        if (next == 77 || next == 109)
                        {
                            ReadChar();
                            if (current == -1)
                            {
                                return 48;
                            }
                        }
                        break;
                }
                break;
            case 83: // S
            case 115: // s
                ReadChar();
                if (current == -1)
                {
                    return 32;
                }
                break;
        }
        // first is the character seen on entry, so -1 here means the number had no suffix at all.
        // An integer such as "12" gives 13, and a fractional number such as "1.5" gives 14.
        if (first == -1)
        {
            if (!isInteger)
            {
                return 14;
            }
            return 13;
        }
        // Any other leftover text is consumed and reported as 42. This covers an unknown suffix or
        // a known suffix with extra characters after it.
        ConsumeAll();
        return 42;
    }

    /// <summary>
    /// Gives the character count of the sign or unit suffix for the current code. For example, 17
    /// (px) gives 2 and 46 (dppx) gives 4. Plain numbers, 42, 43 and end of input give 0.
    /// </summary>
    protected override int GetTrailingLength()
    {
        int num = 0;
        // The groups follow suffix length. One character: +, -, % and s. Two: em, ex, px, in, cm,
        // mm, pt, pc, ms, hz and ch. Three: deg, rad, khz, dpi and rem. Four: grad, dpcm and dppx.
        switch (bibt)
        {
            case 1:
            case 2:
            case 23:
            case 32:
                num++;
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
            case 49:
                num += 2;
                break;
            case 28:
            case 30:
            case 34:
            case 44:
            case 48:
                num += 3;
                break;
            case 29:
            case 45:
            case 46:
                num += 4;
                break;
        }
        return num;
    }
}
