/*
 * Collects the input bytes a pattern node advances over into a string, turning each byte into one
 * ASCII character, and publishes that string as its text when the node notifies its owner.
 */
using System.Text;

internal sealed class AsciiTextReader : BytePatternNode
{
    private string text;
    private StringBuilder builder;

    public AsciiTextReader(BytePatternNode parent, byte[] data) : base(parent, data)
    {
        this.secondaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522870010)) };
        this.primaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522931482)) };
        this.builder = new StringBuilder();
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public override void ResetState()
    {
        this.text = null;
        this.builder = new StringBuilder();
        base.ResetState();
    }

    protected override void AdvanceCounter(int position)
    {
        // Bytes above 0x7F decode to '?' under Encoding.ASCII, so the text always holds one char
        // per byte consumed.
        this.builder.Append(Encoding.ASCII.GetString(new byte[] { this.input[position] }));
        base.AdvanceCounter(position);
    }

    protected override void NotifyOwner()
    {
        // The text is assigned before the base notification, so it is already in place when that
        // call runs.
        this.text = this.builder.ToString();
        base.NotifyOwner();
    }
}
