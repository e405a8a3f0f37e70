/*
 * Produces a key stream block by block: for each block it writes prefix, a big-endian block
 * counter and suffix to the cipher, then reads one block back. ReadBuffer copies those bytes out
 * while tracking a running byte position. Bind must run before ReadBuffer, because it supplies the
 * key, prefix, suffix and counter width and resets the position to zero. Bytes left over from a
 * block stay in keyStream and are served first by the next read.
 */
#pragma warning disable 1591

internal sealed class CryptoSegmentStream : IContentSource, IBufferReader
{
    private readonly IStreamWriter cipher;
    private readonly int blockSize;
    private byte[] prefix;
    private byte[] suffix;
    private int maxPosition;
    private byte[] counter;
    private int position;
    private byte[] keyStream;

    public CryptoSegmentStream(IStreamWriter cipher)
    {
        this.cipher = cipher;
        // The block size is taken once from cipher.GetPosition(), and the keyStream buffer is
        // sized to it.
        blockSize = cipher.GetPosition();
        keyStream = new byte[blockSize];
    }

    public void Bind(CipherParameters4 parameters)
    {
        CipherParameters2 segmentParameters = parameters as CipherParameters2;
        if (segmentParameters == null)
        {
            throw new System.ArgumentException(StringTable.cgza(1246159558));
        }

        cipher.SetSink(new KeyMaterial6(segmentParameters.cmda()));
        prefix = segmentParameters.cmdc();
        suffix = segmentParameters.cmdd();

        int counterBits = segmentParameters.cmde();
        // counterBits becomes whole bytes, and GenerateNextBlock accepts only 1 to 4 of them; for
        // example, 16 bits gives a 2-byte counter.
        counter = new byte[counterBits / 8];
        BigNumber2 limit = BigNumber2.eufq.eugv(counterBits).euha(BigNumber2.eugn(blockSize));
        // The limit built from counterBits and blockSize is capped at int.MaxValue when
        // limit.eugp() exceeds 31, so it fits in an int.
        maxPosition = limit.eugp() > 31 ? int.MaxValue : limit.eugw();
        position = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStreamWriter GetContent()
    {
        return cipher;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ByteWriter3 GetBufferRef()
    {
        return (cipher as CipherCore)?.fcfg();
    }

    public int ReadBuffer(byte[] buffer, int offset, int count)
    {
        // Rejects a read that would reach maxPosition before any byte is copied or any state
        // changes.
        if (position >= maxPosition - count)
        {
            throw new CipherException(StringTable.cgza(1246159514) + maxPosition + StringTable.cgza(1247532487));
        }

        int remaining = count;

        // Example with blockSize 16, position 10 and count 20: 6 leftover bytes from
        // keyStream[10..15] are copied here. The loop then generates block 2 and copies 14 bytes,
        // leaving position at 30.
        int offsetInBlock = position % blockSize;
        if (offsetInBlock != 0)
        {
            int chunk = System.Math.Min(blockSize - offsetInBlock, remaining);
            System.Array.Copy(keyStream, offsetInBlock, buffer, offset, chunk);

            position = position + chunk;
            remaining = remaining - chunk;
            offset = offset + chunk;
        }

        while (remaining > 0)
        {
            GenerateNextBlock();

            int chunk = System.Math.Min(blockSize, remaining);
            System.Array.Copy(keyStream, 0, buffer, offset, chunk);

            position = position + chunk;
            remaining = remaining - chunk;
            offset = offset + chunk;
        }

        return count;
    }

    private void GenerateNextBlock()
    {
        // Counters start at 1, because the first block generated at position 0 gets index 1.
        int blockIndex = position / blockSize + 1;
        int length = counter.Length;
        if (length < 1 || length > 4)
        {
            throw new System.InvalidOperationException(StringTable.cgza(1246159479));
        }

        // Writes the low bytes of blockIndex big-endian, one per counter byte; for example, length
        // 2 and index 258 give {1, 2}.
        if (length == 4)
        {
            counter[0] = (byte)(blockIndex >> 24);
        }

        if (length >= 3)
        {
            counter[length - 3] = (byte)(blockIndex >> 16);
        }

        if (length >= 2)
        {
            counter[length - 2] = (byte)(blockIndex >> 8);
        }

        counter[length - 1] = (byte)blockIndex;

        cipher.Write(prefix, 0, prefix.Length);
        cipher.Write(counter, 0, counter.Length);
        cipher.Write(suffix, 0, suffix.Length);
        cipher.Read(keyStream, 0);
    }
}
