/*
 * Reads and writes 16- and 32-bit integers in the caller's byte array through one cursor, using
 * BitConverter's machine byte order; reads and writes advance the same position, so mixing them
 * continues from wherever the last call stopped.
 */
using System;
using System.Text;

internal sealed class BitStreamWriter
{
    /// <summary>
    /// The caller's own array, not a copy, so every write lands in the array passed to the
    /// constructor.
    /// </summary>
    private readonly byte[] buffer;

    private int position;

    public BitStreamWriter(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        this.buffer = data;
    }

    public ushort ReadUInt16()
    {
        var value = BitConverter.ToUInt16(this.buffer, this.position);

        this.position += sizeof(ushort);

        return value;
    }

    public int ReadInt32()
    {
        var value = BitConverter.ToInt32(this.buffer, this.position);

        this.position += sizeof(int);

        return value;
    }

    public void WriteUInt16(ushort value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    public void WriteInt32(int value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    private void WriteBytes(byte[] bytes)
    {
        Array.Copy(bytes, 0, this.buffer, this.position, bytes.Length);

        this.position += bytes.Length;
    }
}
