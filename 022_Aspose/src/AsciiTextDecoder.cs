/*
 * Builds ASCII text one byte at a time as the base node walks its data. Each AppendByte call adds
 * the character for the byte at that index in szy, and Finish stores the accumulated text. Reset
 * clears both the text and the buffer before calling the base Reset.
 */
using System.Text;

internal sealed class AsciiTextDecoder : BaseNode
{
    public AsciiTextDecoder(PixelBufferOptions options, BaseNode parent) : base(options, parent)
    {
        tak(true);
        szw = new byte[0][];
        szv = new byte[][]
            {
                Encoding.ASCII.GetBytes("charset"),
                Encoding.ASCII.GetBytes("abcde"),
                Encoding.ASCII.GetBytes("abcdef"),
            };
        this.buffer = new StringBuilder();
    }

    private string decodedText = null;
    public string GetDecodedText() { return decodedText; }
    public void SetDecodedText(string value) { decodedText = value; }

    private StringBuilder buffer;

    public override void Reset()
    {
        decodedText = null;
        buffer = new StringBuilder();
        base.Reset();
    }

    protected override bool TryReadRawBlock(int index, out byte[] data, out int length)
    {
        // Reports the index itself as the length, gives an empty data array, and always returns
        // true.
        length = index;
        data = new byte[0x00];
        return true;
    }

    protected override void AppendByte(int index)
    {
        buffer.Append(Encoding.ASCII.GetString(new byte[] { szy[index] }));
        base.AppendByte(index);
    }

    protected override void Finish()
    {
        decodedText = buffer.ToString();
        base.Finish();
    }
}
