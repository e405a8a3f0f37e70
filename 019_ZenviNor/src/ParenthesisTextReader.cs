/*
 * Reads bytes until the closing parenthesis at nesting depth zero, then pushes the text as a
 * string item and attaches a formula tokenizer. If end of input (−1) comes first, it attaches a
 * flagged path item instead and pushes nothing.
 */
using System.Text;

internal sealed class ParenthesisTextReader : TokenReaderBase2
{
    internal override bool AllowsEmptyBody()
    {
        return false;
    }

    public override void ReadParenthesizedText()
    {
        StringBuilder text = new StringBuilder();
        int depth = 0;
        while (true)
        {
            int symbol = GetReader().ReadNextByte();
            if ((char)symbol == '(')
            {
                depth++;
            }
            if ((char)symbol == ')')
            {
                // Inner pairs stay in the text, so reading a(b)c) yields a(b)c.
                if (depth == 0)
                {
                    GetReader().PushItem(new StringValue2(text.ToString()));
                    GetReader().AttachSource(new FormulaTokenizer(GetReader(), -1));
                    return;
                }
                depth--;
            }
            if (symbol == -1)
            {
                GetReader().AttachSource(new FlaggedPathItem(GetReader(), true));
                return;
            }
            text.Append((char)symbol);
        }
    }
}
