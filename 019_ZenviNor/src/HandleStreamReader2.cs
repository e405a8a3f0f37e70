/*
 * Reads and writes 32-bit integers at bit granularity on top of CadObjectBase2. ReadValue takes
 * four bytes from the bit container at the current offset, advances the bit position and caches
 * the result for GetValue. WriteInt32 and WriteInt64 convert a value to bits, push them one at a
 * time through the owner writer, and then call RefreshData.
 */
using System; // BitConverter

/// <seealso cref="HandleStreamReader2" />
/// <seealso cref="CadObjectBase2" />
internal sealed class HandleStreamReader2 : CadObjectBase2
{
    #region Fields

    /// <summary>
    /// Zero until the first ReadValue, then the last value read.
    /// </summary>
    private int lastValue;

    #endregion Fields

    #region Constructors

    public HandleStreamReader2(BitBuffer container, long currentOffset)
            : base(container, currentOffset)
    {
        this.lastValue = 0;
    }

    public HandleStreamReader2(BitBuffer container, long currentOffset, BitWriter5 owner)
            : base(container, currentOffset, owner)
    {
        this.lastValue = 0;
    }

    #endregion Constructors

    #region Methods

    #region Public Methods

    public int GetValue()
    {
        return this.lastValue;
    }

    /// <summary>
    /// Reads a 32-bit integer.
    /// </summary>
    public int ReadValue()
    {
        byte[] vCachedData;
        vCachedData = ByteConverter.ReadBytesFromBits(this.bmul, this.GetOffset(), 4);

        // bmum advances by 32, the bit size of the four bytes just taken.
        this.bmum += 4 * 8;

        this.lastValue = ByteConverter.ReadInt32At(vCachedData, 0);       // little endian

        return this.lastValue;
    }

    /// <summary>
    /// Returns four bytes taken from bit 0 of BitConverter's bytes for the long; BitConverter uses
    /// the machine's byte order.
    /// </summary>
    public byte[] ToBytes4(long value)
    {
        long vValue;
        vValue = value;

        byte[] vCachedData;
        vCachedData = ByteConverter.ReadBytesFromBits(new BitBuffer(BitConverter.GetBytes(vValue), false), 0, 4);

        return vCachedData;
    }

    public void WriteInt32(long value)
    {
        {
            BitBuffer vBits;
            vBits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(BitConverter.GetBytes(value), false), 0, 4), false);

            // Makes one WriteBit call per bit, in vBits index order.
            for (var vI = 0; vI < vBits.GetBitLength(); ++vI)
            {
                this.GetOwner().WriteBit(vBits[vI]);
            }

            // RefreshData runs once, after all bits are written.
            this.RefreshData();
        }
    }

    public void WriteInt64(long value)
    {
        {
            BitBuffer vBits;
            vBits = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(BitConverter.GetBytes(value), false), 0, 8), false);

            for (var vI = 0; vI < vBits.GetBitLength(); ++vI)
            {
                this.GetOwner().WriteBit(vBits[vI]);
            }

            this.RefreshData();
        }
    }

    #endregion Public Methods

    #endregion Methods
}
