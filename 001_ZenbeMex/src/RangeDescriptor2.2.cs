/*
 * Holds a prime, a generator, an optional order and key, bit offset and length settings, and
 * validation parameters. The last constructor checks them once, and they are read-only afterwards.
 * The shorter constructors forward there with defaults: no order, length 0 and an offset from
 * GetDefaultOffset, or offset 160 when a key is given. Equality and hashing use only the prime,
 * generator and order.
 */
using System;

internal sealed class RangeDescriptor2 : ICipherParameters
{
    public RangeDescriptor2(BigNumber prime, BigNumber generator)
        : this(prime, generator, null, 0)
    {
    }

    public RangeDescriptor2(BigNumber prime, BigNumber generator, BigNumber order)
        : this(prime, generator, order, 0)
    {
    }

    public RangeDescriptor2(BigNumber prime, BigNumber generator, BigNumber order, int length)
        : this(prime, generator, order, GetDefaultOffset(length), length, null, null)
    {
    }

    public RangeDescriptor2(BigNumber prime, BigNumber generator, BigNumber order, int offset, int length)
        : this(prime, generator, order, offset, length, null, null)
    {
    }

    public RangeDescriptor2(BigNumber prime, BigNumber generator, BigNumber order, BigNumber key, ValidationParameters options)
        : this(prime, generator, order, 160, 0, key, options)
    {
    }

    public RangeDescriptor2(BigNumber prime, BigNumber generator, BigNumber order, int offset, int length, BigNumber key, ValidationParameters options)
    {
        if (prime == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077757635));

        if (generator == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077757654));

        // Bit 0 clear means the prime is even, which is rejected.
        if (!prime.TestBit(0))
            throw new ArgumentException(StringTable2.Lookup(-2077757657), StringTable2.Lookup(-2077757626));
        
        // The generator must lie in the range 2 to prime minus 2; for prime 23 that is 2 to 21.
        if (generator.CompareTo(BigNumber.Two) < 0 || generator.CompareTo(prime.Subtract(BigNumber.Two)) > 0)
            throw new ArgumentException(StringTable2.Lookup(-2077757581), StringTable2.Lookup(-2077757554));

        // A given order must have fewer bits than the prime; a null order skips the check.
        if (order != null && order.GetBitLength() >= prime.GetBitLength())
            throw new ArgumentException(StringTable2.Lookup(-2077757509), StringTable2.Lookup(-2077757485));

        // With a prime of 160 bits or fewer, the default offset of 160 fails here, so such primes
        // need a smaller offset, given directly or through a non-zero length.
        if (offset >= prime.GetBitLength())
            throw new ArgumentException(StringTable2.Lookup(-2077757496), StringTable2.Lookup(-2077757471));

        // Length 0 means unset and skips both checks; otherwise offset <= length < prime bit
        // length must hold.
        if (length != 0)
        {
            if (length >= prime.GetBitLength())
                throw new ArgumentException(StringTable2.Lookup(-2077757922), StringTable2.Lookup(-2077757858));

            if (length < offset)
                throw new ArgumentException(StringTable2.Lookup(-2077757877), StringTable2.Lookup(-2077757803));
        }

        if (key != null)
        {
            // The key, when given, must be at least 2.
            if (key.CompareTo(BigNumber.Two) < 0)
                throw new ArgumentException(StringTable2.Lookup(-2077757822), StringTable2.Lookup(-2077757785));
        }
        mSource = prime;
        mTarget = generator;
        mMask = order;
        mOffset = offset;
        mLength = length;
        mKey = key;
        mOptions = options;
    }

    private static int GetDefaultOffset(int length)
    {
        // Example: length 0 gives 160, length 100 gives 100 and length 1024 gives 160.
        if (length == 0)
            return 160;

        return Math.Min(length, 160);
    }

    public BigNumber GetSource()
    {
        return mSource;
    }

    public BigNumber GetTarget()
    {
        return mTarget;
    }

    public BigNumber GetMask()
    {
        return mMask;
    }

    public BigNumber GetKey()
    {
        return mKey;
    }

    public int GetOffset()
    {
        return mOffset;
    }

    public int GetLength()
    {
        return mLength;
    }

    public ValidationParameters GetOptions()
    {
        return mOptions;
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;

        RangeDescriptor2 other = obj as RangeDescriptor2;
        if (other == null) {
            return false;
        }

        return IsEqualTo(other);
    }

    /// <summary>
    /// Key, offset, length and options are ignored, so descriptors that differ only in those
    /// compare equal.
    /// </summary>
    protected bool IsEqualTo(RangeDescriptor2 other)
    {
        return mSource.Equals(other.mSource)
            && mTarget.Equals(other.mTarget)
            && object.Equals(mMask, other.mMask);
    }

    public override int GetHashCode()
    {
        // Mixes the same three values that IsEqualTo compares, so equal descriptors hash alike; a
        // null order adds nothing.
        int result = mSource.GetHashCode() ^ mTarget.GetHashCode();
        if (mMask != null)
            result ^= mMask.GetHashCode();

        return result;
    }

    private readonly BigNumber mSource;
    private readonly BigNumber mTarget;
    private readonly BigNumber mMask;
    private readonly BigNumber mKey;
    private readonly int mOffset;
    private readonly int mLength;
    private readonly ValidationParameters mOptions;
}
