internal sealed class StringBlob : RecordBase3
{
    internal StringBlob(string text)
    {
        cagp = 167;
        // Two bytes per character plus four more, so "abc" needs 10.
        cago = new byte[text.Length * 2 + 4];
        BinaryCodec.WriteString(cago, 0, text);
    }
}
