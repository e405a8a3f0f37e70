internal sealed class BitStream2 : CadObjectBase2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BitStream2" /> class.
    /// </summary>
    /// <param name="buffer">The bit buffer.</param>
    /// <param name="position">The position.</param>
    /// <param name="owner">The writer that receives the bits.</param>
    public BitStream2(BitBuffer buffer, long position, BitWriter5 owner) : base(buffer, position)
    {
        this.owner = owner;
    }

    public byte ReadBitByte()
    {
        // Reads eight bits from the current bit offset, which may be unaligned, then advances the
        // position by one byte.
        byte res = ByteConverter.ReadByteFromBits(this.buffer, this.GetOffset());
        this.position = this.position + 8;
        return res;
    }

    public void WriteByteBits(byte input, bool eight_bits)
    {
        var inp = new BitBuffer(new byte[] { input }, false);
        // The byte is passed through the bit converter first, so bit index 0 to 7 of the result
        // follows the converter's bit order before each bit is emitted.
        var inp_flipped = new BitBuffer(new byte[] { ByteConverter.ReadByteFromBits(inp, 0) }, false);
        for (int i = 0; i < 8; i++)
        {
            GetOwner().WriteBit(inp_flipped[i]);
        }

        // The data is refreshed only when the caller flags a full eight-bit write.
        if (eight_bits)
        {
            this.RefreshData();
        }
    }
}
