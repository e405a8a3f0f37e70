/*
 * Wraps and unwraps byte strings with a block cipher in a key-wrap scheme with padding. Configure
 * must run first: it picks wrap or unwrap mode, the key, and the 4-byte check value that Encode
 * writes and Decode compares. Encode builds an 8-byte header from the check value and the plain
 * length, then zero-pads the data to a multiple of 8. It either encrypts the header and a single
 * block directly or hands both to imh. Decode reverses this and validates the header and padding
 * before returning the plain bytes.
 */
using System;

internal class KeyWrapTransform : ITextCodec
{
    private readonly IStreamDecoder cipher;
    private KeyMaterial6 key;
    private readonly byte[] checkValue = new byte[4];
    private bool forWrapping = true;

    public KeyWrapTransform(IStreamDecoder cipher)
    {
        this.cipher = cipher;
    }

    /// <summary>
    /// Copied into checkValue when Configure receives key material without its own check value.
    /// </summary>
    private static readonly byte[] DefaultCheckValue = new byte[]
    {
        166,
        89,
        89,
        166
    };

    public virtual string GetEncodingName()
    {
        return this.cipher.AlgorithmName();
    }

    public virtual void Configure(bool forWrapping, ICipherParameters2 parameters)
    {
        this.forWrapping = forWrapping;
        WrappedSource wrapped = parameters as WrappedSource;
        if (wrapped != null)
        {
            parameters = wrapped.GetInnerSource();
        }
        KeyMaterial6 keyMaterial = parameters as KeyMaterial6;
        if (keyMaterial != null)
        {
            this.key = keyMaterial;
            Array.Copy(DefaultCheckValue, 0, this.checkValue, 0, 4);
            return;
        }
        AesKey aesKey = parameters as AesKey;
        // A parameter carrying its own 4-byte value supplies both the check value and the inner
        // key; any other length throws. Parameters of neither type leave the key and check value
        // unchanged.
        if (aesKey != null)
        {
            byte[] iv = aesKey.azmz();
            if (iv.Length != 4)
            {
                throw new ArgumentException(StringTable.cgza(1246163644), StringTable.cgza(1246163613));
            }
            this.key = (KeyMaterial6)aesKey.aznb();
            Array.Copy(iv, 0, this.checkValue, 0, 4);
        }
    }

    public virtual byte[] Encode(byte[] data, int offset, int length)
    {
        if (!this.forWrapping)
        {
            throw new InvalidOperationException(StringTable.cgza(1246166017));
        }
        byte[] header = new byte[8];
        Array.Copy(this.checkValue, 0, header, 0, 4);
        // Bytes 4 to 7 of the header hold the plain length, written by ByteWordConverter.bxnj as
        // an unsigned 32-bit value.
        ByteWordConverter.bxnj((uint)length, header, 4);
        byte[] plain = new byte[length];
        Array.Copy(data, offset, plain, 0, length);
        byte[] padded = PadToBlockSize(plain);
        // Only data of 1 to 8 bytes pads to exactly 8, and then the header and block are encrypted
        // in place with the raw cipher. For example, 5 bytes get 3 zeros and take this path, while
        // 20 bytes pad to 24 and go through imh with the header as its parameter.
        if (padded.Length == 8)
        {
            byte[] block = new byte[padded.Length + header.Length];
            Array.Copy(header, 0, block, 0, header.Length);
            Array.Copy(padded, 0, block, header.Length, padded.Length);
            this.cipher.Initialize(true, this.key);
            int position = 0;
            int blockSize = this.cipher.Size();
            while (position < block.Length)
            {
                this.cipher.ProcessBlock(block, position, block, position);
                position += blockSize;
            }
            return block;
        }
        imh wrapper = new imh(this.cipher);
        AesKey parameters = new AesKey(this.key, header);
        wrapper.amka(true, parameters);
        return wrapper.amka(padded, 0, padded.Length);
    }

    public virtual byte[] Decode(byte[] data, int offset, int length)
    {
        if (this.forWrapping)
        {
            throw new InvalidOperationException(StringTable.cgza(1246037492));
        }
        // Wrapped input must be a whole number of 8-byte units, with at least two, so 16 bytes is
        // the smallest length accepted.
        int blockCount = length / 8;
        if (blockCount * 8 != length)
        {
            throw new AuthenticationException(StringTable.cgza(1246163692));
        }
        if (blockCount <= 1)
        {
            throw new AuthenticationException(StringTable.cgza(1246163594));
        }
        byte[] input = new byte[length];
        Array.Copy(data, offset, input, 0, length);
        byte[] decrypted = new byte[length];
        byte[] header = new byte[8];
        byte[] payload;
        // Two units mirror the single-block path of Encode. Longer input goes through
        // UnwrapBlocks, which also fills header.
        if (blockCount == 2)
        {
            this.cipher.Initialize(false, this.key);
            int position = 0;
            int blockSize = this.cipher.Size();
            while (position < input.Length)
            {
                this.cipher.ProcessBlock(input, position, decrypted, position);
                position += blockSize;
            }
            Array.Copy(decrypted, 0, header, 0, 8);
            payload = new byte[decrypted.Length - 8];
            Array.Copy(decrypted, 8, payload, 0, payload.Length);
        }
        else
        {
            decrypted = this.UnwrapBlocks(data, offset, length, header);
            payload = decrypted;
        }
        byte[] check = new byte[4];
        Array.Copy(header, 0, check, 0, 4);
        int plainLength = (int)ByteWordConverter.bxnk(header, 4);
        bool valid = ByteUtil.bxfw(check, this.checkValue);
        int paddedLength = payload.Length;
        int minLength = paddedLength - 8;
        // The plain length must be greater than paddedLength − 8 and at most paddedLength. With a
        // 24-byte payload, lengths 17 to 24 are accepted, and the remaining 0 to 7 bytes must be
        // zeros.
        if (plainLength <= minLength)
        {
            valid = false;
        }
        if (plainLength > paddedLength)
        {
            valid = false;
        }
        int paddingLength = paddedLength - plainLength;
        if (paddingLength >= 8 || paddingLength < 0)
        {
            valid = false;
            // A bad length only clears valid. paddingLength is set to 4 so the padding slice stays
            // inside the payload, and every check still runs before the single throw.
            paddingLength = 4;
        }
        byte[] zeros = new byte[paddingLength];
        byte[] padding = new byte[paddingLength];
        Array.Copy(payload, payload.Length - paddingLength, padding, 0, paddingLength);
        if (!ByteUtil.bxfw(padding, zeros))
        {
            valid = false;
        }
        if (!valid)
        {
            throw new AuthenticationException(StringTable.cgza(1246037463));
        }
        byte[] result = new byte[plainLength];
        Array.Copy(payload, 0, result, 0, result.Length);
        return result;
    }

    private byte[] UnwrapBlocks(byte[] data, int offset, int length, byte[] header)
    {
        int num = length - 8;
        byte[] array = new byte[num];
        byte[] array2 = new byte[16];
        Array.Copy(data, offset, array2, 0, 8);
        Array.Copy(data, offset + 8, array, 0, length - 8);
        this.cipher.Initialize(false, this.key);
        int num2 = length / 8;
        num2--;
        // The six rounds are undone in reverse order. Within each round the units go from last to
        // first: each unit is placed in the right half of a 16-byte buffer, and the counter n ×
        // round + unit is XORed into the left half from byte 7 downward, one byte per 8 bits. The
        // whole buffer is then decrypted. For example, n = 3, round 5 and unit 3 give counter 18,
        // which is XORed into byte 7 only.
        for (int num3 = 5; num3 >= 0; num3--)
        {
            for (int num4 = num2; num4 >= 1; num4--)
            {
                Array.Copy(array, 8 * (num4 - 1), array2, 8, 8);
                uint num5 = (uint)(num2 * num3 + num4);
                int num6 = 1;
                while (num5 != 0U)
                {
                    array2[8 - num6] ^= (byte)num5;
                    num5 >>= 8;
                    num6++;
                }
                this.cipher.ProcessBlock(array2, 0, array2, 0);
                Array.Copy(array2, 8, array, 8 * (num4 - 1), 8);
            }
        }
        // Whatever remains in the left half after the last round is the recovered header.
        Array.Copy(array2, 0, header, 0, 8);
        return array;
    }

    private static byte[] PadToBlockSize(byte[] data)
    {
        int num = data.Length;
        // The number of zero bytes needed to reach a multiple of 8: length 5 gives 3, and length
        // 16 gives 0.
        int num2 = (8 - num % 8) % 8;
        byte[] array = new byte[num + num2];
        Array.Copy(data, 0, array, 0, num);
        if (num2 != 0)
        {
            Array.Copy(new byte[num2], 0, array, num, num2);
        }
        return array;
    }
}
