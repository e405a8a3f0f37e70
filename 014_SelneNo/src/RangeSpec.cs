/*
 * Parses an expression of the form aN+b into a multiplier, an offset and flags for which parts
 * appeared, writes it back as text, and tests integers against it. Parse reads TokenScanner tokens
 * in order: an optional sign, an optional integer, an optional N, then an optional signed offset.
 * Two keyword tokens make Parse run on a fixed decoded string instead. Matches accepts a value
 * when value minus b, divided by a, is a whole number that is not negative.
 */
using System.Text;

internal sealed class RangeSpec
{
    private const int EndToken = -1;
    private const int PlusToken = 1;
    private const int MinusToken = 2;
    private const int IntegerToken = 3;
    private const int NToken = 4;
    private const int FirstKeywordToken = 5;
    private const int SecondKeywordToken = 6;

    private bool hasA;
    private bool hasN;
    private bool hasB;
    private int multA;
    private int addB;

    public static RangeSpec Parse(string expression)
    {
        bool hasN = false;
        RangeSpec result = new RangeSpec();
        using (TokenScanner tok = new TokenScanner(expression))
        {
            int token = tok.Scan();
            // signA carries the sign and then the leading integer; "-3N" gives -3.
            int signA = 1;
            switch (token)
            {
                case PlusToken:
                    // A sign sets the local hasN, which later decides whether N gets an explicit
                    // multiplier.
                    hasN = true;
                    signA = 1;
                    token = tok.Scan();
                    break;
                case MinusToken:
                    hasN = true;
                    signA = -1;
                    token = tok.Scan();
                    break;
                case FirstKeywordToken:
                    return Parse(StringDecoder.DecodeString(312639101));
                case SecondKeywordToken:
                    return Parse(StringDecoder.DecodeString(312639088));
            }

            if (token == IntegerToken)
            {
                hasN = true;
                signA *= int.Parse(tok.GetTokenText());
                token = tok.Scan();
            }

            // With no N, the leading number is the offset; "5" gives addB 5 and hasB true, with
            // hasN false.
            if (token == EndToken)
            {
                result.addB = signA;
                result.hasB = true;
                return result;
            }

            if (token == NToken)
            {
                // A bare N leaves hasA false, so Format writes just N and Matches skips division;
                // "-N" sets multA to -1.
                if (hasN)
                {
                    result.multA = signA;
                    result.hasA = true;
                }

                result.hasN = true;
                token = tok.Scan();
            }

            if (token == EndToken)
            {
                return result;
            }

            // Any token after N other than a sign is ignored, and no offset is set.
            switch (token)
            {
                case PlusToken:
                    result.hasB = true;
                    tok.Scan(); // skip plus sign
                    result.addB = int.Parse(tok.GetTokenText());
                    break;
                case MinusToken:
                    result.hasB = true;
                    tok.Scan(); // skip negative sign
                    result.addB = -int.Parse(tok.GetTokenText());
                    break;
            }

            return result;
        }
    }

    public string Format()
    {
        StringBuilder builder = new StringBuilder();
        if (this.hasA)
        {
            builder.Append(this.multA);
        }

        if (this.hasN)
        {
            builder.Append('N');
        }

        if (this.hasB)
        {
            // Append writes a minus only for negatives, so a plus is added; multA 2 with addB -1
            // formats as "2N-1".
            if (this.addB >= 0)
            {
                builder.Append('+');
            }

            builder.Append(this.addB);
        }

        return builder.ToString();
    }

    public bool Matches(int value)
    {
        // Without N, the pattern is the single value addB.
        if (!this.hasN)
        {
            return value == this.addB;
        }

        // A zero multiplier matches only the offset itself.
        if (this.hasA && this.multA == 0)
        {
            return this.hasB && value == this.addB;
        }

        // "2N+1" with value 7 gives (7-1)/2 = 3, which is whole and not negative, so it matches;
        // value 4 gives 1.5 and fails.
        float result = value;
        if (this.hasB)
        {
            result -= this.addB;
        }

        if (this.hasA)
        {
            result /= this.multA;
        }

        // For "-N+3", value 5 gives (5-3)/-1 = -2 and fails, while values 3 and below match.
        if (result < 0)
        {
            return false;
        }

        return result - (int)result == 0;
    }
}
