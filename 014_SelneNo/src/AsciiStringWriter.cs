/*
 * Collects the bytes that a chained matching rule steps over into an ASCII string. Each Advance
 * appends the byte at that index of booy, Finish turns the collected characters into the text that
 * GetText returns, and ResetState clears both before a new match.
 */
using System.Text;

internal sealed class AsciiStringWriter : ChainedRuleBase
{
    string text;
    StringBuilder builder;

    public AsciiStringWriter(DecodeContext context, ChainedRuleBase next)
        : base(context, next)
    {
        boow = new[] { Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480267)) };
        boov = new byte[][]
            {
                Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312476153)),
                Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312691213)),
                Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312691327))
            };
        SetChildren(new PatternNode[0]);
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public override void ResetState()
    {
        text = null;
        builder = new StringBuilder();

        base.ResetState();
    }

    protected override void Advance(int index)
    {
        // Each byte becomes one character. The builder is created only in ResetState, so
        // ResetState must have run before the first Advance.
        builder.Append(Encoding.ASCII.GetString(new[] { booy[index] }));
        base.Advance(index);
    }

    public override void Accept(object value)
    {
        base.Accept(value);
    }

    protected override void Finish()
    {
        text = builder.ToString();

        base.Finish();
    }
}
