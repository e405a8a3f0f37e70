/*
 * Reads the rest of a double-quoted value from a byte stream and sets the owning reader's next
 * output. A closing quote produces a ResponseLineReader that carries the pending string and the
 * raw text. A line break or the end of the stream before the quote produces a failure response
 * instead.
 */
using System.Text;
using System.IO;

#pragma warning disable CS0659, CS0661, CS0660, CS0649, CS1591, CS0169

internal sealed class QuotedStringReader : CodecBase3
{
    private string PendingString;
    private string RawValuePrefix;

    internal QuotedStringReader(RenderJob dxfReader, string pendingString, string rawValuePrefix)
        : base(dxfReader)
    {
        this.PendingString = pendingString;
        this.RawValuePrefix = rawValuePrefix;
    }

    /// <summary>
    /// Always reports false.
    /// </summary>
    internal override bool TryRead()
    {
        return false;
    }

    public override void Serialize(BufferedStream reader)
    {
        var finalString = new StringBuilder();
        var dxfRawValueBuilder = new StringBuilder(RawValuePrefix);
        int byteValue = reader.ReadByte();
        bool finished = false;

        while (byteValue != -1)
        {
            // Each byte is cast straight to char, so multi-byte text is not decoded. The raw text
            // keeps the closing quote: after the prefix, the bytes a, b, " append ab".
            dxfRawValueBuilder.Append((char)byteValue);
            if (byteValue == '"')
            {
                finished = true;
                break;
            }
            if (byteValue == '\r' || byteValue == '\n')
            {
                this.GetHandle().SetOutput(new FailureResponse(this.GetHandle(), true));
                return;
            }
            finalString.Append((char)byteValue);
            byteValue = reader.ReadByte();
        }
        if (!finished)
        {
            this.GetHandle().SetOutput(new FailureResponse(this.GetHandle(), true));
            return;
        }
        var dxfReader = this.GetHandle();
        var tag = new ResponseLineReader(dxfReader, PendingString, dxfRawValueBuilder.ToString());

        dxfReader.SetOutput(tag);
        return;
    }
}
