/*
 * Wraps a byte array, keeping the given reference, and decodes all of it as UTF-16 little-endian
 * through Encoding.Unicode; ToString returns that decoded text.
 */
using System.Text;

internal sealed class UnicodeBytes : TextBase
{
    private byte[] bytes;

    public UnicodeBytes(byte[] data)
    {
        SetBytes(data);
    }

    public byte[] Bytes()
    {
        return bytes;
    }

    private void SetBytes(byte[] data)
    {
        bytes = data;
    }

    public string DecodeText()
    {
        return Encoding.Unicode.GetString(Bytes(), 0, Bytes().Length);
    }

    public override string ToString()
    {
        return DecodeText().ToString();
    }
}
