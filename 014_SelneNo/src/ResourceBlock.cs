/*
 * Holds one resource entry: a numeric id, a name and a payload. These are checked once in the
 * constructor, and their setters are private, so the fields can only be set there.
 */
using System;

internal sealed class ResourceBlock
{
    private short id;
    private string title;
    private byte[] data;

    internal ResourceBlock(short id, string title, byte[] data)
    {
        // Ids from 1000 to 10000 inclusive are accepted. Any other id throws, with the offending
        // value appended to the message.
        if (id < 1000 || id > 10000) { throw new ArgumentException(StringDecoder.DecodeString(312881865) + id.ToString()); }
        // A null payload is rejected, but the title is not checked and may be null.
        if (data == null) { throw new ArgumentNullException(StringDecoder.DecodeString(312881876)); }

        this.SetResourceId(id);
        this.SetPayload(data);
        this.SetResourceName(title);
    }

    internal short GetResourceId()
    {
        return id;
    }

    private void SetResourceId(short value)
    {
        id = value;
    }

    internal string GetResourceName()
    {
        return title;
    }

    private void SetResourceName(string value)
    {
        title = value;
    }

    internal byte[] GetPayload()
    {
        return data;
    }

    private void SetPayload(byte[] value)
    {
        data = value;
    }
}
