/*
 * Accumulates bytes handed in one at a time through AdvanceIndex as ASCII characters, and exposes
 * them as a string once Complete runs. The builder is created only in ResetState, so ResetState
 * has to run before any AdvanceIndex call. ResetState also clears the previous text.
 */
using System.Text;

internal sealed class AsciiTextReader : SafeInvoker
{
    private string text;
    private StringBuilder builder;

    public AsciiTextReader(BufferSettings document, SafeInvoker parent) : base(document, parent)
    {
        // Markers are stored as raw ASCII byte sequences in base-class fields: two start markers
        // and three end prefixes.
        this.startMarkers = new byte[][]
        {
                Encoding.ASCII.GetBytes("%ADOBeginEPSF"),
                Encoding.ASCII.GetBytes("%%BeginPreview: ")
        };
        this.prefixes = new byte[][]
        {
                Encoding.ASCII.GetBytes("%%EndPreview"),
                Encoding.ASCII.GetBytes("%%EndEPSF"),
                Encoding.ASCII.GetBytes("%%EOF")
        };

        // An empty child array means this reader has no nested pattern nodes.
        this.SetChildren(new PatternNode[0]);
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string data)
    {
        this.text = data;
    }

    public override void ResetState()
    {
        this.text = null;
        this.builder = new StringBuilder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int firstIndex)
    {
        // Each byte becomes a one-character string. Under Encoding.ASCII, bytes above 127 decode
        // to '?'.
        this.builder.Append(Encoding.ASCII.GetString(new byte[] { buffer[firstIndex] }));
        base.AdvanceIndex(firstIndex);
    }

    public override void Notify(object data)
    {
        base.Notify(data);
    }

    protected override void Complete()
    {
        this.text = this.builder.ToString();
        base.Complete();
    }
}
