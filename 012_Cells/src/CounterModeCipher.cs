/*
 * Fills a caller's buffer with output made block by block from a counter, a block transform and a
 * key that changes after every block. For each block, the encrypted counter is XORed with the key
 * and transformed to give the output; that output is then XORed with the encrypted counter and
 * transformed to give the next key. The counter then advances as a big-endian number. Key material
 * comes from the EntropyOptions provider on first use, on request, and on Reset, which also sets
 * the message count back to 1.
 */
using System;

internal sealed class CounterModeCipher
{
    #region 欄位
    private readonly IStreamTransform cipher;
    private readonly EntropyOptions keyProvider;
    /// <summary>
    /// The counter, encryptedCounter, block and key arrays all have the transform's GetPosition
    /// length, which is the block size.
    /// </summary>
    private readonly byte[] counter;
    private readonly byte[] encryptedCounter;
    private readonly byte[] block;
    private byte[] key;
    private long messageCount = 1L;
    #endregion

    internal CounterModeCipher(IStreamTransform transform, byte[] initialCounter, EntropyOptions provider)
    {
        cipher = transform;
        keyProvider = provider;
        counter = new byte[transform.GetPosition()];
        Array.Copy(initialCounter, 0, counter, 0, counter.Length);
        encryptedCounter = new byte[transform.GetPosition()];
        block = new byte[transform.GetPosition()];
    }
    internal int Transform(byte[] data, bool renewKey)
    {
        // With 8-byte blocks a call may fill at most 512 bytes (4096 = 512 × 8 in the message) and
        // at most 32768 calls are allowed; other block sizes allow 32768 bytes (262144 = 32768 ×
        // 8) and 8388608 calls. When the count is used up the method returns -1 and leaves the
        // data untouched.
        if (this.block.Length == 8)
        {
            if (this.messageCount > 32768L)
            {
                return -1;
            }
            if (CounterModeCipher.ExceedsLength(data, 512))
            {
                throw new ArgumentException(StringPool.Lookup(-188369612) + 4096.ToString(), StringPool.Lookup(-188369807));
            }
        }
        else
        {
            if (this.messageCount > 8388608L)
            {
                return -1;
            }
            if (CounterModeCipher.ExceedsLength(data, 32768))
            {
                throw new ArgumentException(StringPool.Lookup(-188369612) + 262144.ToString(), StringPool.Lookup(-188369798));
            }
        }
        // A new key is drawn on the first call or when the caller asks, and it must be exactly one
        // block long.
        if (renewKey || this.key == null)
        {
            this.key = this.keyProvider.xhu();
            if (this.key.Length != this.cipher.GetPosition())
            {
                throw new InvalidOperationException(StringPool.Lookup(-188369841));
            }
        }
        // The data is overwritten, not XORed; for example, 20 bytes with 16-byte blocks gives one
        // full block and four bytes taken from a second block, and the counter moves forward
        // twice.
        int num = data.Length / this.block.Length;
        for (int i = 0; i < num; i++)
        {
            this.cipher.TransformBlock(this.counter, 0, this.encryptedCounter, 0);
            this.XorAndEncrypt(this.block, this.encryptedCounter, this.key);
            this.XorAndEncrypt(this.key, this.block, this.encryptedCounter);
            Array.Copy(this.block, 0, data, i * this.block.Length, this.block.Length);
            this.IncrementCounter(this.counter);
        }
        int num2 = data.Length - num * this.block.Length;
        if (num2 > 0)
        {
            this.cipher.TransformBlock(this.counter, 0, this.encryptedCounter, 0);
            this.XorAndEncrypt(this.block, this.encryptedCounter, this.key);
            this.XorAndEncrypt(this.key, this.block, this.encryptedCounter);
            Array.Copy(this.block, 0, data, num * this.block.Length, num2);
            this.IncrementCounter(this.counter);
        }
        // Each call counts as one message whatever its length, and the count is checked against
        // the limit above on the next call.
        this.messageCount += 1L;
        return data.Length;
    }
    internal void Reset()
    {
        this.key = this.keyProvider.xhu();
        if (this.key.Length != this.cipher.GetPosition())
        {
            throw new InvalidOperationException(StringPool.Lookup(-188369841));
        }
        this.messageCount = 1L;
    }
    internal EntropyOptions GetKeyProvider()
    {
        return this.keyProvider;
    }
    /// <summary>
    /// Sets target to the transform of left XOR right, in place; all three arrays are one block
    /// long.
    /// </summary>
    private void XorAndEncrypt(byte[] target, byte[] left, byte[] right)
    {
        for (int i = 0; i != target.Length; i++)
        {
            target[i] = (byte)(left[i] ^ right[i]);
        }
        this.cipher.TransformBlock(target, 0, target, 0);
    }
    private void IncrementCounter(byte[] value)
    {
        // Adds one starting at the last byte, carrying only while a byte wraps to zero; an
        // all-0xFF counter wraps round to all zeros.
        for (int i = value.Length - 1; i >= 0; i--)
        {
            var b = value[i];
            value[i] = (byte)(b + 1);
            if (value[i] != 0) break;
        }
    }
    private static bool ExceedsLength(byte[] data, int maxLength)
    {
        if (data == null)
            return false;

        return data.Length > maxLength;
    }

}
