/*
 * Keeps three byte arrays and a block size for a cipher. Only the first array is required. The
 * other two become empty arrays when null, and the block size must be 8, 16, 24 or 32.
 */
using System;

internal sealed class CounterParameters: CipherParameters3
{
    private byte[] primaryBytes;

    private byte[] secondaryBytes;

    private byte[] tertiaryBytes;

    private int blockSize;

    /// <summary>
    /// The second argument here becomes the tertiary bytes, and the secondary bytes are left empty.
    /// </summary>
    public CounterParameters(byte[] d, byte[] e, int x)
        : this(d, null, e, x)
    {
    }

    public CounterParameters(byte[] d, byte[] e, byte[] x, int y)
    {
        if (d == null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077759507));
        }

        primaryBytes = ByteArrayHelper.achy(d);
        if (e == null)
        {
            secondaryBytes = new byte[0];
        }
        else
        {
            secondaryBytes = ByteArrayHelper.achy(e);
        }

        if (x == null)
        {
            tertiaryBytes = new byte[0];
        }
        else
        {
            tertiaryBytes = ByteArrayHelper.achy(x);
        }

        // Any other value, such as 12 or 0, throws ArgumentException.
        switch (y)
        {
            case 8:
            case 16:
            case 24:
            case 32:
                blockSize = y;
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2077759941));
        }
    }

    /// <summary>
    /// Returns the stored array itself, while the other array getters return the result of
    /// ByteArrayHelper.achy.
    /// </summary>
    public byte[] GetPrimaryBytes()
    {
        return primaryBytes;
    }

    public byte[] GetTertiaryCopy()
    {
        return ByteArrayHelper.achy(tertiaryBytes);
    }

    public byte[] GetSecondaryBytes()
    {
        return ByteArrayHelper.achy(secondaryBytes);
    }

    /// <summary>
    /// Same body as GetTertiaryCopy.
    /// </summary>
    public byte[] GetTertiaryClone()
    {
        return ByteArrayHelper.achy(tertiaryBytes);
    }

    public int GetBlockSize()
    {
        return blockSize;
    }
}
