/*
 * Holds a growable byte list, an int offset and a pending flag. A new instance starts with an
 * empty list, offset zero and the flag cleared. Bytes count as pending only when the flag is set
 * and the list has entries.
 */
using System.Collections.Generic;

/// <summary>
/// Buffers bytes with an offset and a pending flag.
/// </summary>
internal sealed class ByteBuffer5
{
    private List<byte> bytes;
    private int offset;
    private bool pending;

    public ByteBuffer5()
    {
        SetPending(false);
        SetBytes(new List<byte>());
        SetOffset(0);
    }

    /// <summary>
    /// Returns the list itself, so callers that add to it change this buffer.
    /// </summary>
    public List<byte> GetBytes()
    {
        return this.bytes;
    }

    public void SetBytes(List<byte> value)
    {
        this.bytes = value;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(int value)
    {
        this.offset = value;
    }

    public bool HasPendingBytes()
    {
        // A set flag alone is not enough: with an empty list this returns false.
        return this.pending && GetBytes().Count > 0;
    }

    public void SetPending(bool value)
    {
        this.pending = value;
    }
}
