/*
 * Base for text holders that keep a string and name their encoding. Its helper decodes bytes as
 * UTF-16 after a byte-order mark, otherwise as ASCII.
 */
using System.Text;

internal abstract class TextDecoderBase : TextBase
{
    private string _text;

    public abstract string GetEncodingName();

    public TextDecoderBase(string text)
    {
        SetText(text);
    }

    public string GetText()
    {
        return _text;
    }

    private void SetText(string value)
    {
        _text = value;
    }

    protected string DecodeBytes(byte[] data)
    {
        // Needs more than two bytes, so a lone two-byte mark falls through to ASCII.
        if (data.Length > 2 && data[0] == 0xFE && data[1] == 0xFF)
        {
            return DecodeUnicode(data, true);
        }

        if (data.Length > 2 && data[0] == 0xFF && data[1] == 0xFE)
        {
            return DecodeUnicode(data, false);
        }

        return Encoding.ASCII.GetString(data);
    }

    private string DecodeUnicode(byte[] data, bool bigEndian)
    {
        int last = data.Length - 1;
        if (bigEndian)
        {
            // Swaps each byte pair in the caller's array so little-endian UTF-16 decoding applies.
            // With 5 bytes, pairs 0–1 and 2–3 swap and byte 4 stays.
            for (int i = 0; i < last; i += 2)
            {
                byte swap = data[i];
                data[i] = data[i + 1];
                data[i + 1] = swap;
            }
        }

        return Encoding.Unicode.GetString(data);
    }
}
