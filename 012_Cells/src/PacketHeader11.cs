using System;
using System.Text;

/// <summary>
/// An 8 byte header record built from the given settings.
/// </summary>
internal sealed class PacketHeader11 : PayloadRecord
{
    /// <summary>
    /// Creates a new header from the given settings.
    /// </summary>
    public PacketHeader11(CellRange6 hh)
    {
        // Kind 222 with an 8-byte payload. Byte 1 stays zero.
        this.SetKind((short)222);
        this.SetSize((short)8);
        this.payload = new byte[8];
        this.payload[0] = 0x0c;

        // BitConverter follows machine byte order, and only its first two bytes are copied.
        Array.Copy(BitConverter.GetBytes(hh.wCapabilityBits), 0, this.payload, 2, 2);
        Array.Copy(BitConverter.GetBytes(hh.wKeyLength), 0, this.payload, 4, 2);
        // Narrowed to the low 8 bits.
        this.payload[6] = (Byte)hh.wEncryptionBlockSize;
        this.payload[7] = (Byte)hh.wEncryptionRounds;
    }
}
