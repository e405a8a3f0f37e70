/*
 * Holds one table-directory entry: a 4-byte tag kept both as a number and as ASCII text, with the
 * data length and offset. The payload is attached later through SetPayload.
 */
using System;
using System.Text;

internal class EntryHeader
{
    private uint tag;
    private string name;
    private uint dataLength;
    private uint dataOffset;
    private byte[] payload;

    internal EntryHeader(byte[] tagBytes, uint length, uint offset)
    {
        // ToUInt32 uses the machine's byte order and reads only the first 4 bytes, while the name
        // decodes every byte passed in.
        tag = BitConverter.ToUInt32(tagBytes, 0);
        SetName(Encoding.ASCII.GetString(tagBytes));
        SetDataLength(length);
        SetDataOffset(offset);
    }

    internal string GetName()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }

    internal uint GetDataLength()
    {
        return dataLength;
    }

    private void SetDataLength(uint value)
    {
        dataLength = value;
    }

    internal uint GetDataOffset()
    {
        return dataOffset;
    }

    private void SetDataOffset(uint value)
    {
        dataOffset = value;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    internal void SetPayload(byte[] value)
    {
        payload = value;
    }

    /// <summary>
    /// The default does nothing; subclasses can override it to act after loading.
    /// </summary>
    internal virtual void OnLoaded()
    {
    }
}
