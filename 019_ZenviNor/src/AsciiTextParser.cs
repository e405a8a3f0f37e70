/*
 * Gathers each byte handed to AdvanceIndex into a StringBuilder as ASCII and turns it into the
 * decoded text at completion. The three prefixes are the same as in AsciiTagParser, and only the
 * closing sequence differs. The builder exists only after ResetState, so calling AdvanceIndex
 * first would fail on a null builder.
 */
using System.Text;

internal sealed class AsciiTextParser : SafeInvoker
{
    private string decodedText;

    private StringBuilder builder;

    public AsciiTextParser(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        this.suffixes = new byte[1][];
        this.prefixes = new byte[3][]
{Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923318997)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412))};
        this.suffixes[0] = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923712202));
        this.SetChildren(new PatternNode[0]);
    }

    public string GetDecodedText() {
        
        return this.decodedText;
    }

    public void SetDecodedText(string value) {
        
        this.decodedText = value;
    }

    public override void ResetState()
    {
        this.decodedText = null;
        this.builder = new StringBuilder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        this.builder.Append(Encoding.ASCII.GetString(new byte[] { this.buffer[index] }));
        base.AdvanceIndex(index);
    }

    public override void Notify(object sender)
    {
        base.Notify(sender);
    }

    protected override void OnComplete()
    {
        // Until this runs, the decoded text stays null as ResetState left it, unless it was set
        // directly.
        this.decodedText = this.builder.ToString();
        base.OnComplete();
    }
}
