/*
 * Decodes a whole byte array with the Encoding passed in, so the result depends entirely on that
 * encoding's GetString.
 */
using System.Text;

internal sealed class EncodingTextDecoder : TextDecoderBase
{
    private readonly Encoding encoding;

    public EncodingTextDecoder(Encoding encoding)
    {
        this.encoding = encoding;
    }

    public override string DecodeText(byte[] data)
    {
        return encoding.GetString(data);
    }
}
