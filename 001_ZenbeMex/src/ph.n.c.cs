/*
 * Holds key bytes, through the base class, together with a block size. Without an explicit size,
 * the block size is the key length in bits, capped at 1024 once the length passes 128 bytes. For
 * example, 16 bytes give 128 and 200 bytes give 1024.
 */
using System.Drawing.Text;

using System.Drawing.Imaging;

using ZenbeMex;

using System.Security.Cryptography;

using System.Security.Cryptography.X509Certificates;

using ZenbeMex.Drawing;

internal sealed class BlockBuffer : KeyMaterial6
{
    private readonly int blockSize;

    public BlockBuffer(byte[] key)
        : this(key, (key.Length > 128) ? 1024 : (key.Length * 8))
    {
    }

    public BlockBuffer(byte[] key, int offset, int count)
        : this(key, offset, count, (count > 128) ? 1024 : (count * 8))
    {
    }

    public BlockBuffer(byte[] key, int blockSize)
        : base(key)
    {
        this.blockSize = blockSize;
    }

    public BlockBuffer(byte[] key, int offset, int count, int blockSize)
        : base(key, offset, count)
    {
        this.blockSize = blockSize;
    }

    public int GetBlockSize()
    {
        return blockSize;
    }
}
