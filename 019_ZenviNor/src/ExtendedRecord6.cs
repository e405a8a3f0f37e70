/*
 * Holds a record whose raw byte block is split into UTF-16 text and a binary payload using two
 * stored lengths. Assigning the raw bytes performs the split immediately and caches both results.
 * Equality and hashing cover every field, including the derived text and payload.
 */
using System;
using System.Text;

internal sealed class ExtendedRecord6 : ValueBase3
{
    private uint tag;
    /// <summary>
    /// A byte count, not a character count: it is passed as the byte length to
    /// Encoding.Unicode.GetString, so "AB" needs 4.
    /// </summary>
    private uint stringLength;
    private uint dataLength;
    private byte[] rawBytes;
    private string text;
    private byte[] payload;

    internal uint GetTag()
    {
        return tag;
    }

    internal void SetTag(uint value)
    {
        tag = value;
    }

    internal uint GetStringLength()
    {
        return stringLength;
    }

    internal void SetStringLength(uint value)
    {
        stringLength = value;
    }

    internal uint GetDataLength()
    {
        return dataLength;
    }

    internal void SetDataLength(uint value)
    {
        dataLength = value;
    }

    internal byte[] GetRawBytes()
    {
        return rawBytes;
    }

    /// <summary>
    /// Both lengths must be set beforehand, and changing them later does not redo the split. With
    /// 10 raw bytes, a string length of 4 and a data length of 6, the text is two characters from
    /// bytes 0 to 3 and the payload is bytes 4 to 9. Lengths that run past the array make GetString
    /// or BlockCopy throw.
    /// </summary>
    internal void SetRawBytes(byte[] value)
    {
        rawBytes = value;
        text = Encoding.Unicode.GetString(rawBytes, 0, (int)stringLength);
        byte[] data = new byte[(int)dataLength];
        Buffer.BlockCopy(rawBytes, (int)stringLength, data, 0, (int)dataLength);
        payload = data;
    }

    internal string GetText()
    {
        return text;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    /// <summary>
    /// The text and payload derive from rawBytes, yet they are still compared directly.
    /// </summary>
    protected bool IsEqualTo(ExtendedRecord6 other)
    {
        return EqualsBase(other)
            && tag == other.tag
            && stringLength == other.stringLength
            && dataLength == other.dataLength
            && TextLayout2.ArraysEqual<byte>(rawBytes, other.rawBytes)
            && string.Equals(text, other.text)
            && TextLayout2.ArraysEqual<byte>(payload, other.payload);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ExtendedRecord6)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = base.GetHashCode();
            hash = (hash * 397) ^ (int)tag;
            hash = (hash * 397) ^ (int)stringLength;
            hash = (hash * 397) ^ (int)dataLength;
            hash = (hash * 397) ^ ArrayHelper.GetArrayHashCode(rawBytes);
            hash = (hash * 397) ^ (text != null ? text.GetHashCode() : 0);
            hash = (hash * 397) ^ ArrayHelper.GetArrayHashCode(payload);
            return hash;
        }
    }
}
