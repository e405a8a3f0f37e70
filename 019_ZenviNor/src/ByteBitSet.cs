/// <summary>
/// Packs eight boolean flags into one byte, with an indexer that sets, clears or tests a single
/// bit.
/// </summary>
internal struct ByteBitSet
{
    byte bits;

    public ByteBitSet(byte @default = 0)
    {
        this.bits = @default;
    }

    /// <summary>
    /// Index 0 is the least significant bit. Only 0 through 7 fall inside the byte; indexes 8 to 31
    /// change nothing and read false.
    /// </summary>
    public bool this[int index] {
        get { return this.GetBit(index); }
        set {
            if (value) {
                this.SetBit(index);
                return;
            }

            this.ClearBit(index);
        }
    }

    void SetBit(int bitIndex)
    {
        this.bits = (byte) (this.bits | 1 << bitIndex);
    }

    void ClearBit(int bitIndex)
    {
        this.bits = (byte) (this.bits & ~(1 << bitIndex));
    }

    bool GetBit(int bitIndex)
    {
        return (this.bits & (1 << bitIndex)) != 0;
    }
}
