/*
 * Holds a packet body as raw bytes, filled either by draining a reader or from one integer, and
 * writes those bytes out as a trust packet.
 */
using System.IO;

/// <summary>
/// Packet body that keeps its raw bytes.
/// </summary>
internal sealed class ByteArrayContent : CryptoHeaderBase
{
    private readonly byte[] _payload;

    public ByteArrayContent(ByteReader reader)
    {
        MemoryStream buffer = new MemoryStream();
        int value;
        // A negative ReadByte result ends the loop, so every byte up to that point is kept.
        while ((value = reader.ReadByte()) >= 0)
        {
            buffer.WriteByte((byte)value);
        }
        _payload = buffer.ToArray();
    }

    public ByteArrayContent(int value)
    {
        // Only the low 8 bits survive the cast, so 300 is stored as 44.
        _payload = new byte[] { (byte)value };
    }

    public byte[] GetPayloadCopy()
    {
        // Callers get their own array, so changing it leaves the stored payload untouched.
        return (byte[])_payload.Clone();
    }

    public override void WritePayload(ByteWriter writer)
    {
        writer.WritePacket(PacketTag.Trust, _payload, true);
    }
}
