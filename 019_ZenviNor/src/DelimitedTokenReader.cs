/*
 * Reads characters after an optional prefix until a closing '>' and pushes the collected text onto
 * the reader's stack. It then hands the reader to a FormulaTokenizer, or to a FlaggedPathItem on
 * end of stream or on a character outside the allowed set.
 */
using System.Text;

/// <summary>
/// Reads a text token up to its closing delimiter
/// </summary>
internal sealed class DelimitedTokenReader : TokenReaderBase2
{
    private readonly string _prefix;

    internal DelimitedTokenReader(DocumentReader3 source, string prefix = null) : base(source)
    {
        _prefix = prefix;
    }

    internal override bool IsOpenEnded()
    {
        return false;
    }

    public override void ReadToken()
    {
        string allowed = ResourceStrings2.GetString(-923431215);
        var strBuilder = new StringBuilder(_prefix);
        while (true)
        {
            int mint = GetReader().ReadNextByte();
            // The '>' and -1 checks run before the allowed-set check, so '>' ends the token even
            // though it is not in that set.
            if ((char)mint == '>')
            {
                GetReader().PushItem(new TextValue3(strBuilder.ToString()));
                GetReader().AttachSource(new FormulaTokenizer(GetReader(), -1));
                return;
            }
            if (mint == -1)
            {
                //end of stream
                GetReader().AttachSource(new FlaggedPathItem(GetReader(), true));
                return;
            }
            // Reading stops at the first disallowed character, and nothing is pushed.
            if (allowed.IndexOf((char)mint) == -1)
            {
                break;
            }

            strBuilder.Append((char)mint);
        }
        GetReader().AttachSource(new FlaggedPathItem(GetReader(), true));
    }
}
