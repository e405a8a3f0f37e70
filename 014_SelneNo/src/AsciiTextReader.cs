/*
 * Gathers bytes as ASCII text while the base PatternNode advances. Finish turns the gathered
 * characters into the text, and ResetState clears both the text and the partial buffer so the node
 * can run again.
 */
using System.Text;

internal sealed class AsciiTextReader : PatternNode
{
    private string text;
    private System.Text.StringBuilder builder;

    public AsciiTextReader(PatternNode source, byte[] data) : base(source, data)
    {
        this.boow = new[] { Encoding.ASCII.GetBytes("iCCP") };
        this.boov = new[] { Encoding.ASCII.GetBytes("iCCP") };
        this.builder = new StringBuilder();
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
        // Each step decodes only the single byte booy[index], so a byte above 127 becomes '?'.
        builder.Append(Encoding.ASCII.GetString(new[] { booy[index] }));
        base.Advance(index);
    }

    protected override void Finish()
    {
        text = builder.ToString();
        base.Finish();
    }
}
