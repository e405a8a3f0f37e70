/*
 * Computes a keyed hash over 64-byte blocks of 32-bit words and produces 1 to 32 bytes of output.
 * Constructors set the output length, an optional key of up to 32 bytes, and optional 8-byte salt
 * and personalization values; Init then derives the eight-word chain from InitialChain and those
 * parameters. WriteByte and WriteBytes fill the buffer and compress a full block only once more
 * input follows, so the last block waits for CopyTo. CopyTo compresses that block with the final
 * flag set, writes the output and calls Flush, so the same instance and key can hash again.
 * Compress loads the sixteen-word state, runs ten rounds of Mix chosen by Sigma and folds the
 * result into chain.
 */
using System;

internal sealed class KeyedDigest : BlockCipher
{
    /// <summary>
    /// Output length in bytes, from 1 to 32.
    /// </summary>
    private int digestLength = 32;

    private int keyLength;

    private byte[] salt;

    private byte[] personalization;

    private byte[] key;

    /// <summary>
    /// One block of pending input. A bufferPos of 64 means a full block is waiting to be
    /// compressed.
    /// </summary>
    private byte[] buffer;

    private int bufferPos;

    private uint[] state = new uint[16];

    private uint[] chain;

    /// <summary>
    /// counter0 and counter1 are the low and high halves of the number of bytes compressed so far.
    /// counter1 takes the carry when counter0 wraps to zero.
    /// </summary>
    private uint counter0;

    private uint counter1;

    /// <summary>
    /// Set to all ones only for the last compression in CopyTo, and reset to 0 by Flush.
    /// </summary>
    private uint finalFlag;

    private static readonly uint[] InitialChain;

    private static readonly byte[,] Sigma;

    public KeyedDigest(KeyedDigest other)
    {
        bufferPos = other.bufferPos;
        buffer = ByteUtil.mhb(other.buffer);
        keyLength = other.keyLength;
        key = ByteUtil.mhb(other.key);
        digestLength = other.digestLength;
        chain = ByteUtil.mhb(other.chain);
        personalization = ByteUtil.mhb(other.personalization);
        salt = ByteUtil.mhb(other.salt);
        counter0 = other.counter0;
        counter1 = other.counter1;
        finalFlag = other.finalFlag;
    }

    /// <summary>
    /// Takes the size in bits, from 8 to 256 in steps of 8; for example, 160 gives a 20-byte
    /// output.
    /// </summary>
    public KeyedDigest(int digestBits)
    {
        if (digestBits < 8 || digestBits > 256 || digestBits % 8 != 0)
            throw new ArgumentException("BadKeySize");
        buffer = new byte[64];
        keyLength = 0;
        digestLength = digestBits / 8;
        Init();
    }

    /// <summary>
    /// The key is placed at the start of the zeroed buffer and bufferPos is set to 64. That makes
    /// the key, padded with zeros, the first block; it is compressed when data follows or at
    /// CopyTo.
    /// </summary>
    public KeyedDigest(byte[] keyBytes)
    {
        buffer = new byte[64];
        if (keyBytes != null)
        {
            if (keyBytes.Length > 32)
                throw new ArgumentException("KeyTooLong");
            key = new byte[keyBytes.Length];
            Array.Copy(keyBytes, 0, key, 0, keyBytes.Length);
            keyLength = keyBytes.Length;
            Array.Copy(keyBytes, 0, buffer, 0, keyBytes.Length);
            bufferPos = 64;
        }

        digestLength = 32;
        Init();
    }

    /// <summary>
    /// Salt and personalization are stored before Init runs, so they are mixed into chain words 4
    /// to 7.
    /// </summary>
    public KeyedDigest(byte[] keyBytes, int length, byte[] saltBytes, byte[] personalizationBytes)
    {
        if (length < 1 || length > 32)
            throw new ArgumentException("Invalid tag length");
        digestLength = length;
        buffer = new byte[64];
        if (saltBytes != null)
        {
            if (saltBytes.Length != 8)
                throw new ArgumentException("Invalid IV length");
            salt = new byte[8];
            Array.Copy(saltBytes, 0, salt, 0, saltBytes.Length);
        }

        if (personalizationBytes != null)
        {
            if (personalizationBytes.Length != 8)
                throw new ArgumentException("Invalid salt length");
            personalization = new byte[8];
            Array.Copy(personalizationBytes, 0, personalization, 0, personalizationBytes.Length);
        }

        if (keyBytes != null)
        {
            if (keyBytes.Length > 32)
                throw new ArgumentException("Key too long");
            key = new byte[keyBytes.Length];
            Array.Copy(keyBytes, 0, key, 0, keyBytes.Length);
            keyLength = keyBytes.Length;
            Array.Copy(keyBytes, 0, buffer, 0, keyBytes.Length);
            bufferPos = 64;
        }

        Init();
    }

    private void Init()
    {
        // The chain is built only when null. Flush clears it first so that it is rebuilt from the
        // parameters.
        if (chain == null)
        {
            chain = new uint[8];
            // Parameter word: the output length in the low byte, the key length in the next byte,
            // and bytes 2 and 3 set to 1. With a 32-byte output and no key it is 0x01010020.
            chain[0] = InitialChain[0] ^ (uint)(digestLength | (keyLength << 8) | 0x1010000);
            chain[1] = InitialChain[1];
            chain[2] = InitialChain[2];
            chain[3] = InitialChain[3];
            chain[4] = InitialChain[4];
            chain[5] = InitialChain[5];
            if (salt != null)
            {
                chain[4] ^= ArrayUtil.bgrc(salt, 0);
                chain[5] ^= ArrayUtil.bgrc(salt, 4);
            }

            chain[6] = InitialChain[6];
            chain[7] = InitialChain[7];
            if (personalization != null)
            {
                chain[6] ^= ArrayUtil.bgrc(personalization, 0);
                chain[7] ^= ArrayUtil.bgrc(personalization, 4);
            }
        }
    }

    private void LoadState()
    {
        // State words 0 to 7 come from the chain and 8 to 11 from InitialChain. Words 12 to 14
        // carry the byte counters and final flag XORed with InitialChain, and word 15 is
        // InitialChain[7].
        Array.Copy(chain, 0, state, 0, chain.Length);
        Array.Copy(InitialChain, 0, state, chain.Length, 4);
        state[12] = counter0 ^ InitialChain[4];
        state[13] = counter1 ^ InitialChain[5];
        state[14] = finalFlag ^ InitialChain[6];
        state[15] = InitialChain[7];
    }

    public void WriteByte(byte value)
    {
        // A full buffer is compressed only when another byte arrives, which keeps a final full
        // block for CopyTo to compress with the final flag.
        if (64 - bufferPos == 0)
        {
            counter0 += 64u;
            if (counter0 == 0)
                counter1++;
            Compress(buffer, 0);
            Array.Clear(buffer, 0, buffer.Length);
            buffer[0] = value;
            bufferPos = 1;
        }
        else
        {
            buffer[bufferPos] = value;
            bufferPos++;
        }
    }

    public void WriteBytes(byte[] input, int offset, int length)
    {
        if (input == null || length == 0)
            return;
        int remaining = 0;
        // Tops up a partly filled buffer first. If the input fits exactly, the buffer ends full
        // and uncompressed, waiting for more input or for CopyTo.
        if (bufferPos != 0)
        {
            remaining = 64 - bufferPos;
            if (remaining < length)
            {
                Array.Copy(input, offset, buffer, bufferPos, remaining);
                counter0 += 64u;
                if (counter0 == 0)
                    counter1++;
                Compress(buffer, 0);
                bufferPos = 0;
                Array.Clear(buffer, 0, buffer.Length);
            }
            else
            {
                Array.Copy(input, offset, buffer, bufferPos, length);
                bufferPos += length;
                return;
            }
        }

        // Stopping before limit leaves 1 to 64 trailing bytes for the buffer. For example, with an
        // empty buffer, offset 0 and length 128, only the block at 0 is compressed and bytes 64 to
        // 127 are buffered, giving a bufferPos of 64.
        int limit = offset + length - 64;
        int i;
        for (i = offset + remaining; i < limit; i += 64)
        {
            counter0 += 64u;
            if (counter0 == 0)
                counter1++;
            Compress(input, i);
        }

        Array.Copy(input, i, buffer, 0, offset + length - i);
        bufferPos += offset + length - i;
    }

    public int CopyTo(byte[] output, int offset)
    {
        // The final block counts only its buffered bytes. The rest of the block is zero because
        // the buffer was cleared before it was refilled.
        finalFlag = uint.MaxValue;
        counter0 += (uint)bufferPos;
        Compress(buffer, 0);
        Array.Clear(buffer, 0, buffer.Length);
        Array.Clear(state, 0, state.Length);
        // Whole words are written while more than four bytes remain; the last word is trimmed. For
        // a 20-byte output, words 0 to 3 are written whole and word 4 adds its 4 bytes. For 30
        // bytes, words 0 to 6 are whole and word 7 adds 2 bytes.
        for (int i = 0; i < chain.Length && i * 4 < digestLength; i++)
        {
            byte[] bytes = ArrayUtil.bgrb(chain[i]);
            if (i * 4 < digestLength - 4)
            {
                Array.Copy(bytes, 0, output, offset + i * 4, 4);
            }
            else
            {
                Array.Copy(bytes, 0, output, offset + i * 4, digestLength - i * 4);
            }
        }

        Array.Clear(chain, 0, chain.Length);
        // Resets counters and chain and reloads the key block, so the next input starts a fresh
        // keyed hash.
        Flush();
        return digestLength;
    }

    public void Flush()
    {
        bufferPos = 0;
        finalFlag = 0u;
        counter0 = 0u;
        counter1 = 0u;
        chain = null;
        Array.Clear(buffer, 0, buffer.Length);
        if (key != null)
        {
            Array.Copy(key, 0, buffer, 0, key.Length);
            bufferPos = 64;
        }

        Init();
    }

    private void Compress(byte[] block, int offset)
    {
        LoadState();
        uint[] message = new uint[16];
        for (int i = 0; i < message.Length; i++)
        {
            message[i] = ArrayUtil.bgrc(block, offset + i * 4);
        }

        // Each round mixes the four columns of the 4x4 state, then its four diagonals. Row round
        // of Sigma chooses which message words feed each Mix.
        for (int round = 0; round < 10; round++)
        {
            Mix(message[Sigma[round, 0]], message[Sigma[round, 1]], 0, 4, 8, 12);
            Mix(message[Sigma[round, 2]], message[Sigma[round, 3]], 1, 5, 9, 13);
            Mix(message[Sigma[round, 4]], message[Sigma[round, 5]], 2, 6, 10, 14);
            Mix(message[Sigma[round, 6]], message[Sigma[round, 7]], 3, 7, 11, 15);
            Mix(message[Sigma[round, 8]], message[Sigma[round, 9]], 0, 5, 10, 15);
            Mix(message[Sigma[round, 10]], message[Sigma[round, 11]], 1, 6, 11, 12);
            Mix(message[Sigma[round, 12]], message[Sigma[round, 13]], 2, 7, 8, 13);
            Mix(message[Sigma[round, 14]], message[Sigma[round, 15]], 3, 4, 9, 14);
        }

        for (int i = 0; i < chain.Length; i++)
        {
            // Each chain word absorbs both halves of the final state.
            chain[i] = chain[i] ^ state[i] ^ state[i + 8];
        }
    }

    private void Mix(uint m0, uint m1, int a, int b, int c, int d)
    {
        // Rotation amounts are 16, 12, 8 and 7 bits, in that order.
        state[a] = state[a] + state[b] + m0;
        state[d] = RotateRight(state[d] ^ state[a], 16);
        state[c] = state[c] + state[d];
        state[b] = RotateRight(state[b] ^ state[c], 12);
        state[a] = state[a] + state[b] + m1;
        state[d] = RotateRight(state[d] ^ state[a], 8);
        state[c] = state[c] + state[d];
        state[b] = RotateRight(state[b] ^ state[c], 7);
    }

    private uint RotateRight(uint value, int bits)
    {
        // C# masks a uint shift count to its low 5 bits, so shifting left by -bits shifts by 32 -
        // bits; for bits = 12 that is 20.
        uint result = (value >> bits) | (value << -bits);
        return result;
    }

    public string Description
    {
        get
        {
            return StringPool.Lookup(-188384424);
        }
    }

    public int Length()
    {
        return digestLength;
    }

    public int Position()
    {
        // Equals the 64-byte block size used by buffer and Compress.
        return 64;
    }

    public void WipeKey()
    {
        // Also clears the buffer, since it may hold the key block.
        if (key != null)
        {
            Array.Clear(key, 0, key.Length);
            Array.Clear(buffer, 0, buffer.Length);
        }
    }

    public void WipeSalt()
    {
        if (salt != null)
            Array.Clear(salt, 0, salt.Length);
    }
}
