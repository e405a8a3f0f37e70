/// <summary>
/// Keeps one byte per value next to the base quantizer. OnValueWritten stores each written byte at
/// its index, GetOffset reads it back, and Flush zeroes every stored byte before the base flush
/// runs.
/// </summary>
internal sealed class ByteMaskBuffer : BitPackingQuantizer
{
    private readonly byte[] offsets;

    public ByteMaskBuffer(ushort[] values, double[] weights) : base(values, weights)
    {
        // Sized to values.Length, so every index passed to GetOffset or OnValueWritten must be
        // below that count.
        offsets = new byte[values.Length];
    }

    public override void Flush()
    {
        for (int index = 0; index < offsets.Length; index++)
        {
            offsets[index] = 0;
        }

        base.Flush();
    }

    protected override int GetOffset(int index)
    {
        return offsets[index];
    }

    protected override void OnValueWritten(int index, byte value)
    {
        offsets[index] = value;
    }

    public override void Write(byte[] buffer, int offset, int count, int bitsPerValue)
    {
        // Packing starts at the caller's offset; the ref lets PackBitsInto move it forward.
        PackBitsInto(null, buffer, ref offset, count, bitsPerValue);
    }
}
