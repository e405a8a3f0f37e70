using System;

/// <summary>
/// ByteCursor class.
/// </summary>
internal sealed class ByteCursor
{
    /// <summary>
    /// The buffer has a fixed length. Reads or writes past its end throw, and the position starts
    /// at 0 for both.
    /// </summary>
    private readonly byte[] buffer;

    /// <summary>
    /// Position.
    /// </summary>
    private int position;

    /// <summary>
    /// ByteCursor class constructor.
    /// </summary>
    /// <param name="buffer">Buffer.</param>
    public ByteCursor(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596820185));
        }

        this.buffer = buffer;
    }

    /// <summary>
    /// Reads UInt16.
    /// </summary>
    /// <returns>Value.</returns>
    public UInt16 ReadUInt16()
    {
        // BitConverter uses the platform byte order, not a fixed one, so the buffer layout depends
        // on the machine.
        UInt16 result = BitConverter.ToUInt16(buffer, position);
        position += 2;

        return result;
    }

    /// <summary>
    /// Reads Int32.
    /// </summary>
    /// <returns>Value.</returns>
    public Int32 ReadInt32()
    {
        Int32 result = BitConverter.ToInt32(buffer, position);
        position += 4;

        return result;
    }

    /// <summary>
    /// Writes UInt16.
    /// </summary>
    /// <param name="value">Value.</param>
    public void WriteUInt16(UInt16 value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    /// <summary>
    /// Writes Int32.
    /// </summary>
    /// <param name="value">Value.</param>
    public void WriteInt32(Int32 value)
    {
        this.WriteBytes(BitConverter.GetBytes(value));
    }

    private void WriteBytes(byte[] bytes)
    {
        Array.Copy(bytes, 0, buffer, position, bytes.Length);
        // The position only moves after the copy succeeds. A write that would overrun throws and
        // leaves the position unchanged.
        position += bytes.Length;
    }
}
