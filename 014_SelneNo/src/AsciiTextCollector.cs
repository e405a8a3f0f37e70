/*
 * Collects input bytes into a string by hooking the base class's processing loop: each position
 * passed to AdvanceCounter is decoded as one ASCII character and appended to a builder, and
 * NotifyOwner publishes the accumulated text. ResetState discards both the builder and the last
 * published text, so it starts a fresh collection.
 */
using System.Text;

internal sealed class AsciiTextCollector : ExceptionWrappingBase
{
    private string text;

    private StringBuilder builder;

    public AsciiTextCollector(CodecOptions options, ExceptionWrappingBase owner)
    : base(options, owner)
    {
        this.SetComplete(true);
        this.secondaryPatterns = new byte[0][];
        this.primaryPatterns = new byte[][] { Encoding.ASCII.GetBytes(StringTable.GetString(1522884086)), Encoding.ASCII.GetBytes(StringTable.GetString(1522931345)), Encoding.ASCII.GetBytes(StringTable.GetString(1522931367)) };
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

    protected override bool TryMatchAt(int position, out byte[] replacement, out int nextPosition)
    {
        // Every position reports success with an empty replacement and an unchanged nextPosition,
        // so the matcher never substitutes bytes here.
        nextPosition = position;
        replacement = new byte[0];
        return true;
    }

    protected override void AdvanceCounter(int position)
    {
        // Encoding.ASCII turns any byte of 128 or more into '?', so non-ASCII input is collected
        // as question marks.
        this.builder.Append(Encoding.ASCII.GetString(new byte[] { this.input[position] }));
        base.AdvanceCounter(position);
    }

    protected override void NotifyOwner()
    {
        this.text = this.builder.ToString();
        base.NotifyOwner();
    }
}
