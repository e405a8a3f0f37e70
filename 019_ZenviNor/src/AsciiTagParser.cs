/*
 * Collects the bytes a pattern match passes over into an ASCII string and publishes it when the
 * match completes. It has three alternative opening byte sequences, one closing sequence and no
 * child patterns. ResetState has to run before any byte is consumed, since it creates the builder
 * that AdvanceIndex appends to.
 */
using System.Text;

internal sealed class AsciiTagParser : SafeInvoker
{
    private string decodedTag;

    private StringBuilder builder;

    public AsciiTagParser(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        this.suffixes = new byte[1][];
        this.prefixes = new byte[3][]
{Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923318997)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412))};
        this.suffixes[0] = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711934));
        this.SetChildren(new PatternNode[0]);
    }

    public string GetDecodedTag() {
        
        return this.decodedTag;
    }

    public void SetDecodedTag(string value) {
        
        this.decodedTag = value;
    }

    public override void ResetState()
    {
        this.decodedTag = null;
        this.builder = new StringBuilder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        // Each byte is decoded on its own, so a value above 127 becomes '?' under the ASCII
        // encoding.
        this.builder.Append(Encoding.ASCII.GetString(new byte[] { this.buffer[index] }));
        base.AdvanceIndex(index);
    }

    public override void Notify(object sender)
    {
        base.Notify(sender);
    }

    protected override void OnComplete()
    {
        this.decodedTag = this.builder.ToString();
        base.OnComplete();
    }
}
