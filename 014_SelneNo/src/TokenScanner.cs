/// <summary>
/// Classifies the token at CurrentChar by setting TokenKind. End of input (-1) gives -1, code 32 is
/// skipped, 43 gives 1, 45 gives 2, a run of codes 48–57 gives 3, and 78 or 110 gives 4. A
/// three-code sequence starting with 79 or 111 gives 5, and a four-code sequence starting with 69
/// or 101 gives 6, but only when the input ends right after the sequence. Anything unmatched gives
/// 0. GetTrailingLength turns the kind into a character count for the base scanner.
/// </summary>
internal sealed class TokenScanner : StringScanner
{
    protected override void __nded4472f73a09cf96bd37555()
    {
        int c = this.CurrentChar;
        switch (c)
        {
            case -1:
                this.TokenKind = -1;
                return;
            // Code 32 is consumed by recursion, one call per skipped character.
            case 32:
                this.ReadChar();
                this.__nded4472f73a09cf96bd37555();
                return;
            case 43:
                this.TokenKind = 1;
                this.ReadChar();
                return;
            case 45:
                this.TokenKind = 2;
                this.ReadChar();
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
                // The current character is already a digit, so ScanDigits only reads onward.
                this.ScanDigits();
                return;
            case 78:
            case 110:
                this.TokenKind = 4;
                this.ReadChar();
                return;
            case 79:
            case 111:
            {
                int num = this.ReadChar();
                // Each later character may be either of two codes (68 or 100 here). A mismatch at
                // the second or third character breaks out to kind 0, and the characters already
                // read stay consumed.
                if (num == 68 || num == 100)
                {
                    num = this.ReadChar();
                    if (num == 68 || num == 100)
                    {
                        this.ReadChar();
                        if (this.CurrentChar == -1)
                        {
                            this.TokenKind = 5;
                        }
                        return;
                    }
                }
                break;
            }
            case 69:
            case 101:
            {
                int num2 = this.ReadChar();
                // The same pairwise check as above, over three more characters, leads to kind 6.
                if (num2 == 86 || num2 == 118)
                {
                    int num3 = this.ReadChar();
                    if (num3 == 69 || num3 == 101)
                    {
                        int num4 = this.ReadChar();
                        if (num4 == 78 || num4 == 110)
                        {
                            this.ReadChar();
                            if (this.CurrentChar == -1)
                            {
                                this.TokenKind = 6;
                            }
                            return;
                        }
                    }
                }
                break;
            }
        }
        this.TokenKind = 0;
    }

    internal void ScanDigits()
    {
        for (; ; )
        {
            // Reading stops at the first code outside 48–57, end of input included, so that code
            // becomes CurrentChar.
            int num = this.ReadChar();
            if (num < 48 || num > 57)
            {
                break;
            }
        }
        this.TokenKind = 3;
    }

    protected override int GetTrailingLength()
    {
        // At end of input the trailing length is 0, whatever the kind.
        if (this.CurrentChar == -1)
        {
            return 0;
        }
        int num = this.TokenKind;
        // Kinds 1 to 4 report 1, even for a digit run of any length.
        if (num == 1 || num == 2 || num == 3 || num == 4)
        {
            return 1;
        }
        switch (num)
        {
            // Kinds 5 and 6 report 3 and 4, the lengths of the sequences matched for them. Other
            // kinds defer to the base scanner.
            case 5:
                return 3;
            case 6:
                return 4;
            default:
                return base.GetTrailingLength();
        }
    }
}
