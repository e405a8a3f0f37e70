/*
 * Pairs a byte array with the encoding used to interpret it, falling back to Encoding.Default in
 * the one-argument constructor; both are kept as the references given.
 */
using System.Text;

internal class EncodedBytes
{
    private byte[] data;

    private Encoding encoding;

    public EncodedBytes(byte[] data)
        : this(data, Encoding.Default)
    {
        this.data = data;
    }

    public EncodedBytes(byte[] data, Encoding encoding)
    {
        this.data = data;
        this.encoding = encoding;
    }

    public byte[] GetData()
    {
        return data;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }
}
