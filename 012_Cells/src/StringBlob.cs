/// <summary>
/// Builds a type-167 record whose body is text.Length*2+4 bytes written by BinaryCodec.WriteString.
/// </summary>
internal sealed class StringBlob : RecordBase3
{
    internal StringBlob(string text)
    {
        typeCode = 167;
        bodyBytes = new byte[text.Length * 2 + 4];
        BinaryCodec.WriteString(bodyBytes, 0, text);
    }
}
