using System;

/// <summary>
/// Hash of a single 32-byte block, built on the block transform of the base class.
/// </summary>
internal sealed class BlockHash : HashBase
{
    private readonly byte[] mXBuf;
    private int mXBufOff;

    /// <summary>
    /// Standard constructor.
    /// </summary>
    public BlockHash()
    {
        mXBuf = new byte[32];
        mXBufOff = 0;
    }

    /// <summary>
    /// Gets the algorithm name.
    /// </summary>
    /// <returns>The algorithm name as a string.</returns>
    public override string GetAlgorithmName()
    {
        return StringTable.GetString(1246041589);
    }

    /// <summary>
    /// Gets the digest size.
    /// </summary>
    /// <returns>The size, in bytes, of the output digest.</returns>
    public override int GetDigestSize()
    {
        return 32;
    }

    /// <summary>
    /// Updates the digest data.
    /// </summary>
    /// <param name="data">The data to be updated.</param>
    public override void Update(byte data)
    {
        if (mXBufOff > 31)
        {
            throw new ArgumentException(StringTable.GetString(1246041572));
        }
        mXBuf[mXBufOff++] = data;
    }

    /// <summary>
    /// Updates the digest data.
    /// </summary>
    /// <param name="data">The byte array with the data to be updated.</param>
    /// <param name="offset">The offset index.</param>
    /// <param name="length">The length in bytes of the data to be updated.</param>
    public override void UpdateRange(byte[] data, int offset, int length)
    {
        if (mXBufOff > (32 - length))
        {
            throw new ArgumentException(StringTable.GetString(1246041572));
        }
        Array.Copy(data, offset, mXBuf, mXBufOff, length);
        mXBufOff += length;
    }

    /// <summary>
    /// Finish the hash computation.
    /// </summary>
    /// <param name="result">The byte array into which the digest is copied.</param>
    /// <param name="offset">The offset byte position at which to write the output digest.</param>
    /// <returns>Returns the number of bytes written.</returns>
    public override int DoFinal(byte[] result, int offset)
    {
        if (mXBufOff != 32)
        {
            throw new ArgumentException(StringTable.GetString(1246041525));
        }
        if (result.Length - offset < 32)
        {
            throw new ArgumentException(StringTable.GetString(1246041480));
        }

        int digestLength = Hash(mXBuf, result, offset);
        Reset();

        return digestLength;
    }

    /// <summary>
    /// Clears the collected data.
    /// </summary>
    public override void Reset()
    {
        mXBufOff = 0;
        Array.Clear(mXBuf, 0, 32);
    }

    private static int Hash(byte[] input, byte[] output, int outOff)
    {
        byte[][] wordBlocks = new byte[2][];
        wordBlocks[0] = new byte[16];
        wordBlocks[1] = new byte[16];

        byte[][] rotatedBlocks = new byte[2][];
        rotatedBlocks[0] = new byte[16];
        rotatedBlocks[1] = new byte[16];
        Array.Copy(input, 0, wordBlocks[0], 0, 16);
        Array.Copy(input, 16, wordBlocks[1], 0, 16);

        wordBlocks[0] = HashBase.TransformBlock(wordBlocks[0], HashBase.RoundKeys[0]);
        wordBlocks[1] = HashBase.TransformBlock(wordBlocks[1], HashBase.RoundKeys[1]);

        wordBlocks[0] = HashBase.TransformBlock(wordBlocks[0], HashBase.RoundKeys[2]);
        wordBlocks[1] = HashBase.TransformBlock(wordBlocks[1], HashBase.RoundKeys[3]);

        DoMatrixTranspose(wordBlocks, rotatedBlocks);

        wordBlocks[0] = HashBase.TransformBlock(rotatedBlocks[0], HashBase.RoundKeys[4]);
        wordBlocks[1] = HashBase.TransformBlock(rotatedBlocks[1], HashBase.RoundKeys[5]);

        wordBlocks[0] = HashBase.TransformBlock(wordBlocks[0], HashBase.RoundKeys[6]);
        wordBlocks[1] = HashBase.TransformBlock(wordBlocks[1], HashBase.RoundKeys[7]);

        DoMatrixTranspose(wordBlocks, rotatedBlocks);

        wordBlocks[0] = HashBase.TransformBlock(rotatedBlocks[0], HashBase.RoundKeys[8]);
        wordBlocks[1] = HashBase.TransformBlock(rotatedBlocks[1], HashBase.RoundKeys[9]);

        wordBlocks[0] = HashBase.TransformBlock(wordBlocks[0], HashBase.RoundKeys[10]);
        wordBlocks[1] = HashBase.TransformBlock(wordBlocks[1], HashBase.RoundKeys[11]);

        DoMatrixTranspose(wordBlocks, rotatedBlocks);

        wordBlocks[0] = HashBase.TransformBlock(rotatedBlocks[0], HashBase.RoundKeys[12]);
        wordBlocks[1] = HashBase.TransformBlock(rotatedBlocks[1], HashBase.RoundKeys[13]);

        wordBlocks[0] = HashBase.TransformBlock(wordBlocks[0], HashBase.RoundKeys[14]);
        wordBlocks[1] = HashBase.TransformBlock(wordBlocks[1], HashBase.RoundKeys[15]);

        DoMatrixTranspose(wordBlocks, rotatedBlocks);

        wordBlocks[0] = HashBase.TransformBlock(rotatedBlocks[0], HashBase.RoundKeys[16]);
        wordBlocks[1] = HashBase.TransformBlock(rotatedBlocks[1], HashBase.RoundKeys[17]);

        wordBlocks[0] = HashBase.TransformBlock(wordBlocks[0], HashBase.RoundKeys[18]);
        wordBlocks[1] = HashBase.TransformBlock(wordBlocks[1], HashBase.RoundKeys[19]);

        DoMatrixTranspose(wordBlocks, rotatedBlocks);

        XorBlocks.XorInto(16, rotatedBlocks[0], 0, input, 0, output, outOff);
        XorBlocks.XorInto(16, rotatedBlocks[1], 0, input, 16, output, outOff + 16);

        return HashBase.DigestLength;
    }

    private static void DoMatrixTranspose(byte[][] source, byte[][] destination)
    {
        Array.Copy(source[0], 0, destination[0], 0, 4);
        Array.Copy(source[1], 0, destination[0], 4, 4);
        Array.Copy(source[0], 4, destination[0], 8, 4);
        Array.Copy(source[1], 4, destination[0], 12, 4);

        Array.Copy(source[0], 8, destination[1], 0, 4);
        Array.Copy(source[1], 8, destination[1], 4, 4);
        Array.Copy(source[0], 12, destination[1], 8, 4);
        Array.Copy(source[1], 12, destination[1], 12, 4);
    }
}
