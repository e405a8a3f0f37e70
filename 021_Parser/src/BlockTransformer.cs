/*
 * Unwraps a block produced by another BoundedCodec. The wrapped codec writes its result into a
 * reusable buffer, and only the bytes after a header are copied to the caller: the header must
 * start with the byte 2 and ends at the first zero byte. GetCount passes on the wrapped codec's
 * count. GetOffset reports the largest possible output, the codec's offset less 10, because data
 * may start no earlier than index 10. Dispose releases the wrapped codec once.
 */
using System;
using System.Security.Cryptography;

/// <summary>
/// Implements methods to work with cryptographic transformations.
/// </summary>
internal sealed class BlockTransformer : IShuffler, IDisposable
{
    private BoundedCodec source;

    private byte[] inputBlock;

    private readonly int inputCapacity;

    private readonly int outputLength;

    /// <summary>
    /// Initializes a new instance of the <see cref="BlockTransformer"/> class.
    /// </summary>
    /// <param name="source">The source transformation to use.</param>
    public BlockTransformer(BoundedCodec source)
    {
        if (source == null)
            throw new ArgumentNullException();
        if (source.IsEnabled())
            throw new NotSupportedException();
        this.source = source;
        // Sized to the source's offset; every Shuffle call reuses this buffer and overwrites its
        // contents.
        this.inputBlock = new byte[source.GetOffset()];
        this.inputCapacity = this.GetInputCapacity();
        this.outputLength = this.GetOutputLength();
    }

    private int GetInputCapacity()
    {
        return this.source.GetCount();
    }

    private int GetOutputLength()
    {
        // With an offset of 128, at most 118 bytes can follow the header, because the first data
        // byte is at index 10 or later.
        return this.source.GetOffset() - 10;
    }

    public int GetCount()
    {
        return this.inputCapacity;
    }

    public int GetOffset()
    {
        return this.outputLength;
    }

    public int Shuffle(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, RandomNumberGenerator rng)
    {
        return this.TransformBlock(input, inputOffset, inputCount, output, outputOffset, rng);
    }

    /// <summary>
    /// Transforms a block with the source transformation and copies the data following the padding to the output.
    /// </summary>
    private int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, RandomNumberGenerator rng)
    {
        bool moveNext;
        int result = this.source.GetOffset();
        var srcBlock = this.inputBlock;
        this.source.Shuffle(input, inputOffset, inputCount, srcBlock, 0, rng);
        byte paddingSize = srcBlock[0];
        moveNext = paddingSize != 2;
        // The search starts at index 1, skipping the leading byte; if no zero is found GetIndex
        // returns -1, which the increment turns into 0 and the check below rejects.
        int index = GetIndex(paddingSize, srcBlock, 0, result);
        index++;
        moveNext |= index < 10;
        if (moveNext)
            throw new InvalidOperationException("Bad data.");
        // Example: an offset of 128 with the first zero at index 20 gives index 21 and 107 copied
        // bytes.
        int outputLength = result - index;
        Buffer.BlockCopy(srcBlock, index, output, outputOffset, outputLength);
        return outputLength;
    }

    private static int GetIndex(byte padding, byte[] block, int offset, int count)
    {
        for (int i = offset + 1; i != offset + count; i++)
        {
            if (block[i] == 0)
                return i;
        }
        return -1;
    }

    public void Dispose()
    {
        // Nulling the source makes a second Dispose call do nothing.
        if (this.source != null)
        {
            this.source.Dispose();
            this.source = null;
        }
    }
}
