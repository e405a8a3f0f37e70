/*
 * Holds a 64-bit integer and writes it in bencode integer form: an i, then the digits, then an e,
 * so 42 gives i42e. SetContent writes that text to the stream as UTF-8 bytes.
 */
using System.Globalization;
using System.IO;

internal sealed class BencodeInteger : IContentSource
{
    private long value;

    public BencodeInteger(long value)
    {
        SetValue(value);
    }

    public long Value()
    {
        return value;
    }

    private void SetValue(long value)
    {
        this.value = value;
    }

    public string GetText()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", "i", Value(), "e");
    }

    public void SetContent(Stream stream)
    {
        byte[] bytes = TextEncodings3.Utf8Encoding.GetBytes(GetText());
        stream.Write(bytes, 0, bytes.Length);
    }

    public override string ToString()
    {
        return Value().ToString();
    }
}
