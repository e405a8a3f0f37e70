/// <summary>
/// Reads one token from ScannerBase's characters and stores its kind in bibt: -1 at end of input, 1
/// for '+', 2 for '-', 3 for a run of digits, 4 for N or n, and 5 or 6 for the case-insensitive
/// letters O-D-D or E-V-E-N when end of input follows them directly; anything else gives 0.
/// GetTrailingLength maps that kind to a length.
/// </summary>
internal sealed class NumericTokenizer : ScannerBase
{
    protected override void ScanBody()
    {
        int ch = base.current;
        switch (ch)
        {
        case -1:
            base.bibt = -1;
            return;
        case 32:
            // A space is consumed and scanning restarts, so spaces before a token never decide its
            // kind.
            base.ReadChar();
            this.ScanBody();
            return;
        case 43:
            base.bibt = 1;
            base.ReadChar();
            return;
        case 45:
            base.bibt = 2;
            base.ReadChar();
            return;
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
            this.ScanDigits();
            return;
        case 78:
        case 110:
            base.bibt = 4;
            base.ReadChar();
            return;
        case 79:
        case 111:
        {
            // A wrong letter breaks out to kind 0, and the letters matched so far have already
            // been consumed.
            int second = base.ReadChar();
            if (second != 68 && second != 100)
            {
                break;
            }

            int third = base.ReadChar();
            if (third != 68 && third != 100)
            {
                break;
            }

            base.ReadChar();
            if (base.current == -1)
            {
                base.bibt = 5;
            }

            return;
        }
        case 69:
        case 101:
        {
            int second = base.ReadChar();
            if (second == 86 || second == 118)
            {
                int third = base.ReadChar();
                if (third == 69 || third == 101)
                {
                    int fourth = base.ReadChar();
                    if (fourth == 78 || fourth == 110)
                    {
                        base.ReadChar();
                        if (base.current == -1)
                        {
                            base.bibt = 6;
                        }

                        return;
                    }
                }
            }

            break;
        }
        }

        base.bibt = 0;
    }

    internal void ScanDigits()
    {
        bool done;
        do
        {
            done = false;
            int ch = this.ReadChar();
            // The loop first reads past the digit already current. Subtracting 48 and comparing as
            // unsigned rejects both sides in one test: '9' (57) gives 9 and stays in, ':' (58)
            // gives 10, and end of input (-1) wraps to 4294967247, so either one stops the loop.
            if ((uint)(ch - 48) > 9u)
            {
                done = true;
            }
        }
        while (!done);
        base.bibt = 3;
    }

    protected override int GetTrailingLength()
    {
        // At end of input the length is 0, whatever kind bibt holds.
        if (base.current == -1)
        {
            return 0;
        }

        switch (base.bibt)
        {
        default:
            return base.GetTrailingLength();
        case 1:
        case 2:
        case 3:
        case 4:
            return 1;
        case 5:
            return 3;
        case 6:
            return 4;
        }
    }
}
