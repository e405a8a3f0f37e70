/*
 * Gathers decimal digits after an optional prefix, then hands the shared reader to another token
 * reader through AttachSource, chosen by the first character that ends the number. If the gathered
 * text parses as an int, the number is pushed as a NumericValue2 before the hand-off. If it does
 * not parse, a FlaggedPathItem flagged true takes over, and no number is pushed.
 */
using System.Text;

/// <summary>
/// Reads an integer number and hands over to the matching reader.
/// </summary>
internal sealed class NumberLexer : TokenReaderBase2
{
    /// <summary>
    /// Text read before this lexer started. It seeds the buffer, and a null prefix starts the
    /// buffer empty.
    /// </summary>
    private readonly string prefix;

    internal NumberLexer(DocumentReader3 reader, string prefix = null) : base(reader)
    {
        this.prefix = prefix;
    }

    internal override bool IsDelimiter()
    {
        return false;
    }

    public override void ReadNumber()
    {
        StringBuilder text = new StringBuilder(this.prefix);
        while (true)
        {
            int ch = cgbt().ReadNextByte();
            // A decimal point or an exponent letter means the token is not an integer. The text
            // plus that character goes to NumberLiteralReader without an int parse; for example,
            // "12." is passed on.
            if ((ushort)ch == '.' || (ushort)ch == 'E' || (ushort)ch == 'e')
            {
                text.Append((char)ch);
                cgbt().AttachSource(new NumberLiteralReader(cgbt(), text.ToString()));
                return;
            }

            // '#' passes the text with the marker appended to BaseNumberLexer, again without
            // parsing.
            if ((ushort)ch == '#')
            {
                text.Append((char)ch);
                cgbt().AttachSource(new BaseNumberLexer(cgbt(), text.ToString()));
                return;
            }

            // For "42>", the lexer pushes 42 and hands over to LookupOperator. A lone ">" with no
            // prefix leaves empty text, which fails to parse and goes to the flagged path.
            if ((ushort)ch == '>')
            {
                int value;
                if (int.TryParse(text.ToString(), out value))
                {
                    cgbt().PushItem(new NumericValue2(value));
                    cgbt().AttachSource(new LookupOperator(cgbt()));
                    return;
                }

                cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
                return;
            }

            // At end of input (-1), a parsed number is followed by FlaggedPathItem flagged false;
            // no other path uses false.
            if (ch == -1)
            {
                int value;
                if (int.TryParse(text.ToString(), out value))
                {
                    cgbt().PushItem(new NumericValue2(value));
                    cgbt().AttachSource(new FlaggedPathItem(cgbt(), false));
                    return;
                }

                cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
                return;
            }

            if (cgbt().IsPendingId(ch) || cgbt().IsAllowedId(ch))
            {
                int value;
                if (int.TryParse(text.ToString(), out value))
                {
                    cgbt().PushItem(new NumericValue2(value));
                    cgbt().AttachSource(new FormulaTokenizer(cgbt(), -1));
                    return;
                }

                cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
                return;
            }

            if (cgbt().IsExcludedId(ch))
            {
                int value;
                if (int.TryParse(text.ToString(), out value))
                {
                    cgbt().PushItem(new NumericValue2(value));
                    // The excluded character is passed on as a one-character string, and the
                    // number pushed first.
                    char symbol = (char)(ushort)ch;
                    cgbt().AttachSource(new NamedReferenceLoader(cgbt(), symbol.ToString()));
                    return;
                }

                cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
                return;
            }

            // This check comes after all the special characters, so any other non-digit ends the
            // loop and reaches the flagged-true hand-off below.
            if (!char.IsDigit((char)ch))
            {
                break;
            }

            text.Append((char)ch);
        }

        cgbt().AttachSource(new FlaggedPathItem(cgbt(), true));
    }
}
