/*
 * Computes a MAC by running DES in CBC mode over the padded message with the first key, then
 * decrypting the last block with the second key and encrypting it with the third. A 16-byte key
 * reuses its first half as the third key, and a 24-byte key supplies all three. Input is buffered
 * a block at a time, and a full block is enciphered only when more data arrives, so DoFinal always
 * has a last block to finish. The result is cut to the MAC size and the state is reset for the
 * next message.
 */
using System;

internal sealed class TripleDesMac : BlockCipher3
{
    private byte[] mac;

    private byte[] buffer;

    private int bufferOffset;

    private IStreamTransform cipher;

    private IStringWriter padding;

    private int macSize;

    private KeyBytes decryptKey;

    private KeyBytes encryptKey;

    /// <summary>
    /// The size in bits must be a whole number of bytes and the engine a DesEngine. Buffer and mac
    /// are sized by engine.GetPosition(), the value later used as the block size.
    /// </summary>
    public TripleDesMac(IStreamTransform engine, int macSizeInBits, IStringWriter padding)
    {
        if (macSizeInBits % 8 != 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188394886));
        }

        if (!(engine is DesEngine))
        {
            throw new ArgumentException(StringPool.Lookup(-188394079));
        }

        cipher = new CbcModeCipher(engine);
        this.padding = padding;
        macSize = macSizeInBits / 8;
        mac = new byte[engine.GetPosition()];
        buffer = new byte[engine.GetPosition()];
        bufferOffset = 0;
    }

    public string AlgorithmName()
    {
        return StringPool.Lookup(-188394102);
    }

    /// <summary>
    /// Accepts a bare key, or a CascadeStream carrying a key and an IV. Only the first key
    /// initialises the CBC cipher; the other two are kept for DoFinal. A key of any length other
    /// than 16 or 24 bytes throws.
    /// </summary>
    public void InitCipher(CipherParameters parameters)
    {
        Reset();
        if (!(parameters is KeyBytes) && !(parameters is CascadeStream))
        {
            throw new ArgumentException(StringPool.Lookup(-188394396));
        }

        KeyBytes keyParameter = (parameters is KeyBytes) ? ((KeyBytes)parameters) : ((KeyBytes)((CascadeStream)parameters).GetParameters());
        byte[] array = keyParameter.GetKey();
        KeyBytes firstKey;
        if (array.Length == 16)
        {
            firstKey = new KeyBytes(array, 0, 8);
            decryptKey = new KeyBytes(array, 8, 8);
            encryptKey = firstKey;
        }
        else
        {
            if (array.Length != 24)
            {
                throw new ArgumentException(StringPool.Lookup(-188394449));
            }

            firstKey = new KeyBytes(array, 0, 8);
            decryptKey = new KeyBytes(array, 8, 8);
            encryptKey = new KeyBytes(array, 16, 8);
        }

        if (parameters is CascadeStream)
        {
            cipher.Initialize(true, new CascadeStream(firstKey, ((CascadeStream)parameters).GetIV()));
        }
        else
        {
            cipher.Initialize(true, firstKey);
        }
    }

    public int GetMacSize()
    {
        return macSize;
    }

    public void UpdateByte(byte value)
    {
        if (bufferOffset == buffer.Length)
        {
            cipher.TransformBlock(buffer, 0, mac, 0);
            bufferOffset = 0;
        }

        buffer[bufferOffset++] = value;
    }

    /// <summary>
    /// Completes the buffer and enciphers it, then enciphers input blocks directly while more than
    /// a block remains, leaving 1 to blockSize bytes buffered. With block 8, 3 bytes buffered and
    /// 20 new bytes, 5 fill the buffer, 8 go straight through and 7 stay buffered. Input that fits
    /// the gap is only copied.
    /// </summary>
    public void UpdateBytes(byte[] input, int offset, int length)
    {
        if (length < 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188389398));
        }

        int blockSize = cipher.GetPosition();
        int processed = 0;
        int gap = blockSize - bufferOffset;
        if (length > gap)
        {
            Array.Copy(input, offset, buffer, bufferOffset, gap);
            processed += cipher.TransformBlock(buffer, 0, mac, 0);
            bufferOffset = 0;
            length -= gap;
            offset += gap;
            while (length > blockSize)
            {
                processed += cipher.TransformBlock(input, offset, mac, 0);
                length -= blockSize;
                offset += blockSize;
            }
        }

        Array.Copy(input, offset, buffer, bufferOffset, length);
        bufferOffset += length;
    }

    /// <summary>
    /// Without padding, the partial block is zero-filled, so an empty message becomes one zero
    /// block. With padding, a full buffer is enciphered first, and the padding then fills from
    /// bufferOffset. The final CBC block is decrypted with the second key and encrypted with the
    /// third, and macSize bytes are copied out.
    /// </summary>
    public int DoFinal(byte[] output, int offset)
    {
        int blockSize = cipher.GetPosition();
        if (padding == null)
        {
            while (bufferOffset < blockSize)
            {
                buffer[bufferOffset++] = 0;
            }
        }
        else
        {
            if (bufferOffset == blockSize)
            {
                cipher.TransformBlock(buffer, 0, mac, 0);
                bufferOffset = 0;
            }

            padding.WriteBytes(buffer, bufferOffset);
        }

        cipher.TransformBlock(buffer, 0, mac, 0);
        DesEngine des = new DesEngine();
        des.Initialize(false, decryptKey);
        des.TransformBlock(mac, 0, mac, 0);
        des.Initialize(true, encryptKey);
        des.TransformBlock(mac, 0, mac, 0);
        Array.Copy(mac, 0, output, offset, macSize);
        Reset();
        return macSize;
    }

    public void Reset()
    {
        Array.Clear(buffer, 0, buffer.Length);
        bufferOffset = 0;
        cipher.Reset();
    }
}
