/// <summary>
/// Block padding whose last byte holds the padding length.
/// </summary>
/// <exclude />
internal sealed class BlockPadding2 : IPayloadWriter
{
    public BlockPadding2()
    {
    }

    public void Label(RandomSource3 random)
    {
        mRandom = random;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string Label()
    {
        return StringTable2.Lookup(-2077758300);
    }

    /// <summary>
    /// Creates padding.
    /// </summary>
    /// <param name="arr">The array.</param>
    /// <param name="count">The count.</param>
    /// <returns>Returns the padding size.</returns>
    public int FillZeros(byte[] arr, int count)
    {
        // Number of trailing bytes left after the payload; the last of them stores this count.
        int loadByte = arr.Length - count;
        // With a single free byte there is nothing to fill, only the length byte itself.
        if (loadByte > 1)
        {
            if (mRandom == null)
            {
                // The upper bound passed is the last index, which is kept for the length byte.
                ByteArrayHelper.Fill(arr, count, arr.Length - 1, 0x00);
            }
            else
            {
                mRandom.PartOfRandom(arr, count, loadByte - 1);
            }
        }

        // The length byte is written even when the payload fills all but one byte, so count must
        // be below the array length.
        arr[arr.Length - 1] = (byte)loadByte;
        return loadByte;
    }

    /// <summary>
    /// Calculates size of padding.
    /// </summary>
    /// <param name="arr">The array.</param>
    /// <returns>Returns count of bytes.</returns>
    public int ReduceMask(byte[] arr)
    {
        int v = arr[arr.Length - 1];
        // The sign bit is set when v exceeds the array length or v is zero, so only lengths from 1
        // to the array length pass.
        if ((arr.Length - v | v - 1) >> 31 != 0)
        {
            throw new CipherException2(StringTable2.Lookup(-2076847371));
        }

        return v;
    }

    private RandomSource3 mRandom;
}
