/*
 * Builds a string from bytes one at a time through the ChainedRuleBase hooks. ResetState clears
 * the text and starts a new builder, each Advance appends one byte from booy as ASCII, and Finish
 * stores the collected string as the text.
 */
using System.Text;

internal sealed class AsciiTextBuffer : ChainedRuleBase
{
    string text;
    System.Text.StringBuilder builder;

    public AsciiTextBuffer(DecodeContext a, ChainedRuleBase b)
        : base(a, b)
    {
        this.boow = new[] { Encoding.ASCII.GetBytes("xsi") };
        this.boov = new[]
                        {
                            Encoding.ASCII.GetBytes("type"),
                            Encoding.ASCII.GetBytes("doNotDisplaySimpleType"),
                            Encoding.ASCII.GetBytes("doNotDisplayZeroIp")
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
        // Advance appends to this builder, so ResetState must run before the first Advance,
        // because the field is null until then.
        builder = new StringBuilder();
        base.ResetState();
    }

    protected override void Advance(int a)
    {
        // Encoding.ASCII turns any byte above 127 into '?', so non-ASCII input is not kept as it
        // was.
        builder.Append(Encoding.ASCII.GetString(new[] { booy[a] }));
        base.Advance(a);
    }

    public override void Accept(object a)
    {
        base.Accept(a);
    }

    protected override void Finish()
    {
        // Text stays null between ResetState and this point, so GetText returns null until Finish
        // runs, unless SetText was called.
        text = builder.ToString();
        base.Finish();
    }
}
