/*
 * Holds a byte range and its payload, and splits the payload when it is assigned. The first length
 * bytes are decoded as UTF-16 little-endian text, and the next payloadLength bytes are copied into
 * a separate array.
 */
using System;
using System.Text;

internal sealed class ByteRangeRecord : CounterBase
{
    private int startOffset;
    private int length;
    private int payloadLength;
    private byte[] payload;
    private string text;
    private byte[] trimmedPayload;

    public int GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(int value)
    {
        startOffset = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public int GetPayloadLength()
    {
        return payloadLength;
    }

    public void SetPayloadLength(int value)
    {
        payloadLength = value;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// The length and payload length must be set before this call, because the split uses their
    /// current values and later changes do not redo it. For example, length 4 and payload length 2
    /// on a 6-byte payload give two characters of text and a trimmed array holding bytes 4 and 5. A
    /// payload shorter than length plus payload length throws.
    /// </summary>
    public void SetPayload(byte[] value)
    {
        payload = value;
        text = Encoding.Unicode.GetString(payload, 0, length);
        byte[] bytes = new byte[payloadLength];
        Buffer.BlockCopy(payload, length, bytes, 0, payloadLength);
        trimmedPayload = bytes;
    }

    public string GetText()
    {
        return text;
    }

    public byte[] GetTrimmedPayload()
    {
        return trimmedPayload;
    }
}
