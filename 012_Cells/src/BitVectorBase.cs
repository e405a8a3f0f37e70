/*
 * Declares the abstract bit-vector operations (single-bit and range tests, sets and clears,
 * emptiness and fullness checks, copying) and picks one of three nested implementations by
 * requested size in Create.
 */
#pragma warning disable 109,660,661 // Suppress reports of hiding inherited members
internal abstract partial class BitVectorBase
{
    [Compact]
    private sealed partial class PairedBitVector : BitVectorBase
    {
        /// <summary>
        /// Both arrays are allocated with the same size, so the pair covers the same index range.
        /// </summary>
        internal readonly BitArrayBase Primary;
        internal readonly BitArrayBase Secondary;
        internal PairedBitVector(int size)
        {
            Primary = BitArrayBase.Allocate(size);
            Secondary = BitArrayBase.Allocate(size);
        }
        /// <summary>
        /// Takes each array's Copy, cast back to BitArrayBase, instead of the other vector's array
        /// references.
        /// </summary>
        private PairedBitVector(PairedBitVector other)
        {
            Primary = (BitArrayBase)other.Primary.Copy();
            Secondary = (BitArrayBase)other.Secondary.Copy();
        }
    }
    private sealed partial class SmallBitVector : BitVectorBase
    {
        readonly int size;
        internal int count;
        internal int flags;
        internal SmallBitVector(int size)
        {
            this.size = size;
        }
    }
    private sealed partial class LargeBitVector : BitVectorBase
    {
        readonly int size;
        internal int bits;
        internal LargeBitVector(int size)
        {
            this.size = size;
        }
    }
    public abstract BitVectorBase Copy();
    public abstract int GetLength();
    public abstract bool Contains(int index);
    public abstract bool Test(int index);
    public abstract void SetBit(int index, bool value);
    public abstract void SetAllBits(bool value);
    public abstract void SetRange(int start, int end, bool value);
    public abstract void ClearAll();
    public abstract void ClearRange(int start, int end);
    public abstract bool IsEmpty();
    public abstract bool ContainsRange(int start, int end);
    public abstract bool IsFull();
    public abstract bool TestRange(int start, int end);
    /// <summary>
    /// Sizes 33 and up get a PairedBitVector, 17 to 32 a SmallBitVector, and 16 or less, including
    /// zero or negative values, a LargeBitVector; for example 40, 20 and 16 land in those three in
    /// turn.
    /// </summary>
    public static BitVectorBase Create(int size)
    {
        if (size > 16)
        {
            if (size > 32)
            {
                return new PairedBitVector(size);
            }
            return new SmallBitVector(size);
        }
        return new LargeBitVector(size);
    }
    /// <summary>
    /// Returns true unless a subclass overrides it.
    /// </summary>
    public virtual bool IsCompact()
    {
        return true;
    }
}
