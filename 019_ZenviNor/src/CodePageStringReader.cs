/*
 * Reads a string prefixed by a 16-bit length and then one 16-bit value from a byte array. Each
 * field advances the inherited stream position past the bytes it used, so the two reads must run
 * in this order.
 */
using ZenviNor;

internal class CodePageStringReader : BitStreamReader
{
    protected readonly byte[] Data;
    private readonly CodePages codePage;

    public CodePageStringReader(byte[] data, CodePages codePage = CodePages.Default)
    {
        this.Data = data;
        this.codePage = codePage;
    }

    /// <summary>
    /// Any exception from either read is swallowed, so a buffer that ends early leaves the body
    /// partly read and no error reaches the caller.
    /// </summary>
    public override void ReadBody()
    {
        try
        {
            ReadText();
            ReadShort();
        }
        catch
        {
        }
    }

    internal override string ReadText()
    {
        // Example: a prefix of 5 at position 0 decodes the bytes from offset 2 with the stored
        // code page, and leaves the position at 7.
        int length = ByteConverter.ReadInt16At(Data, (int)position);
        position += 2L;
        string text = ByteConverter.DecodeString(ByteConverter.ReadTerminatedBytes(Data, (int)position, length, 1), 0, codePage);
        position += length;
        return text;
    }

    private short ReadShort()
    {
        short value = ByteConverter.ReadInt16At(Data, (int)position);
        position += 2L;
        return value;
    }
}
