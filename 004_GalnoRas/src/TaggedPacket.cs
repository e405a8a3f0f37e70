/*
 * Pairs a packet kind with its raw body, writes them as a length prefix, a kind byte and the body,
 * and compares packets by kind and body bytes.
 */
using System.IO;

/// <summary>
/// A packet made of a tag and its raw body.
/// </summary>
internal class TaggedPacket
{
    private readonly PacketKind kind;
    /// <summary>
    /// Packet body
    /// </summary>
    private readonly byte[] body;
    
    internal TaggedPacket(PacketKind a, byte[] b)
    {
        kind = a;
        body = b;
    }
    
    /// <summary>
    /// Returns the packet tag.
    /// </summary>
    /// <returns>Tag</returns>
    public PacketKind GetTag()
    {
        return kind;
    }
    public byte[] GetBody()
    {
        return body;
    }

    public void WriteTo(Stream a)
    {
        // The written length counts the kind byte as well as the body.
        int length = body.Length + 1;
        if (length < 192)
        {
            a.WriteByte((byte)length);
        }
        else if (length <= 8383)
        {
            length -= 192;
            a.WriteByte((byte)(((length >> 8) & 0xFF) + 192));
            a.WriteByte((byte)length);
        }
        else
        {
            // Larger lengths use a 255 marker followed by four big-endian bytes.
            a.WriteByte(255);
            a.WriteByte((byte)(length >> 24));
            a.WriteByte((byte)(length >> 16));
            a.WriteByte((byte)(length >> 8));
            a.WriteByte((byte)length);
        }
        a.WriteByte((byte)kind);
        a.Write(body, 0, body.Length);
    }

    public override bool Equals(object o)
    {
        if (o == this)
        {
            return true;
        }
        TaggedPacket r = o as TaggedPacket;
        if (r == null)
        {
            return false;
        }
        return kind == r.kind && ArrayUtilities.ByteArraysEqual(body, r.body);
    }

    public override int GetHashCode()
    {
        return kind.GetHashCode() ^ ArrayUtilities.ComputeHash(body);
    }
}
