/*
 * Authenticates and encrypts a whole message in one final call; associated data and payload are
 * only buffered in memory streams until DoFinal or ProcessFinal runs. The final step first chains
 * the associated data into macBlock, starting from an encrypted header block that holds nonce
 * bytes, the payload length and a flag byte. It then chains the payload, and uses a counter stream
 * started from the encrypted nonce both to encrypt blocks and to mask the tag. Encryption appends
 * the masked tag to the output. Decryption recovers the tag from the last macSize bytes,
 * recomputes the MAC over the recovered plaintext and throws when the two differ. Reset restores
 * the working state after every final call and buffers the initial associated text again.
 */
using System;
using System.IO;
using System.Text;

/**
 * Authenticated block cipher mode combining a counter mode stream with a
 * chained MAC over the associated data and the payload.
 */
internal sealed class EaxCipher : BlockBase, IBlockTransform
{
    private static readonly int BytesInInt = 4;
    private static readonly int BitsInByte = 8;
    private static readonly int MaxMacBitLength = 512;
    private static readonly int MinMacBitLength = 64;

    /// <summary>
    /// Initialised only for the forward direction, because both encryption and decryption use it
    /// only to produce keystream and MAC blocks.
    /// </summary>
    private IStreamTransform cipher;
    /// <summary>
    /// Tag length in bytes; it equals the block size until Init reads a value from AeadParameters.
    /// </summary>
    private int macSize;
    private bool forEncryption;
    private byte[] initialAssociatedText;
    private byte[] mac;
    private byte[] macBlock;
    private byte[] nonce;
    private byte[] G1;
    private byte[] buffer;
    /// <summary>
    /// Counter state, set to the encrypted nonce at the start of each final call and advanced
    /// before each keystream block.
    /// </summary>
    private byte[] s;
    /// <summary>
    /// After Init or Reset this holds 1 in its first byte and 0 elsewhere. Adding it to s byte by
    /// byte therefore raises only s[0], which wraps from 255 to 0 without carrying into s[1].
    /// </summary>
    private byte[] counter;
    private readonly MemoryStream associatedText = new MemoryStream();
    private readonly MemoryStream data = new MemoryStream();
    /// <summary>
    /// Only 4, 6 or 8 are accepted. The value is used as an offset into the header block, and nb -
    /// 1 supplies the low bits of the flag byte.
    /// </summary>
    private int nb = 4;

    /// <summary>
    /// Sizes every working block to the cipher's block size; SetNb throws ArgumentException for any
    /// nb other than 4, 6 or 8.
    /// </summary>
    public EaxCipher(IStreamTransform cipher, int nb)
    {
        this.cipher = cipher;
        this.macSize = cipher.GetPosition();
        this.nonce = new byte[cipher.GetPosition()];
        this.initialAssociatedText = new byte[cipher.GetPosition()];
        this.mac = new byte[cipher.GetPosition()];
        this.macBlock = new byte[cipher.GetPosition()];
        this.G1 = new byte[cipher.GetPosition()];
        this.buffer = new byte[cipher.GetPosition()];
        this.s = new byte[cipher.GetPosition()];
        this.counter = new byte[cipher.GetPosition()];
        SetNb(nb);
    }

    private void SetNb(int nb)
    {
        if (nb == 4 || nb == 6 || nb == 8)
        {
            this.nb = nb;
            return;
        }

        throw new ArgumentException(StringPool.Lookup(-188371390));
    }

    /**
     * Initialise the cipher.
     *
     * @param forEncryption if true we are encrypting, else we are decrypting.
     * @param parameters the key, nonce and optional MAC settings.
     */
    public void Init(bool forEncryption, CipherParameters parameters)
    {
        CipherParameters keyParameters;

        if (parameters is AeadParameters)
        {
            AeadParameters aeadParameters = (AeadParameters)parameters;
            // The tag must be 64 to 512 bits and a whole number of bytes: 128 bits gives macSize
            // 16, while 100 bits is rejected.
            if (aeadParameters.ahvb() > MaxMacBitLength || aeadParameters.ahvb() < MinMacBitLength || aeadParameters.ahvb() % 8 != 0)
            {
                throw new ArgumentException(StringPool.Lookup(-188371219));
            }

            nonce = aeadParameters.ahvd();
            macSize = aeadParameters.ahvb() / BitsInByte;
            initialAssociatedText = aeadParameters.ahvc();
            keyParameters = aeadParameters.ahva();
        }
        else if (parameters is CascadeStream)
        {
            // With this parameter type the tag is a full block and there is no initial associated
            // text.
            nonce = ((CascadeStream)parameters).atmi();
            macSize = cipher.GetPosition();
            initialAssociatedText = null;
            keyParameters = ((CascadeStream)parameters).atmj();
        }
        else
        {
            throw new ArgumentException(StringPool.Lookup(-188371252));
        }

        mac = new byte[macSize];
        this.forEncryption = forEncryption;
        cipher.Initialize(true, keyParameters);

        counter[0] = 1;

        // Buffered now so that it is authenticated ahead of anything added later; Reset buffers it
        // again for each following message.
        if (initialAssociatedText != null)
        {
            BufferDataBytes(initialAssociatedText, 0, initialAssociatedText.Length);
        }
    }

    public string AlgorithmName
    {
        get { return cipher.GetText() + StringPool.Lookup(-188371287); }
    }

    public int GetBlockSize()
    {
        return cipher.GetPosition();
    }

    public IStreamTransform GetCipher()
    {
        return cipher;
    }

    public void BufferDataByte(byte input)
    {
        associatedText.WriteByte(input);
    }

    public void BufferDataBytes(byte[] input, int inOff, int len)
    {
        associatedText.Write(input, inOff, len);
    }

    /// <summary>
    /// Requires at least one block, and a whole number of blocks, of associated data. For a 16-byte
    /// block and nonce with nb 4, the header takes nonce bytes 0 to 10, the payload length at bytes
    /// 11 to 14 (least significant byte first) and the flag byte at 15; encrypting the header
    /// starts macBlock.
    /// </summary>
    private void ProcessAad(byte[] assocText, int assocOff, int assocLen, int dataLen)
    {
        if (assocLen - assocOff < cipher.GetPosition())
        {
            throw new ArgumentException(StringPool.Lookup(-188371267));
        }
        if (assocLen % cipher.GetPosition() != 0)
        {
            throw new ArgumentException(StringPool.Lookup(-188371299));
        }

        Array.Copy(nonce, 0, G1, 0, nonce.Length - nb - 1);

        IntToBytes(dataLen, buffer, 0);
        Array.Copy(buffer, 0, G1, nonce.Length - nb - 1, BytesInInt);

        G1[G1.Length - 1] = GetFlag(true, macSize);

        cipher.TransformBlock(G1, 0, macBlock, 0);

        IntToBytes(assocLen, buffer, 0);

        if (assocLen <= cipher.GetPosition() - nb)
        {
            for (int byteIndex = 0; byteIndex < assocLen; byteIndex++)
            {
                buffer[byteIndex + nb] ^= assocText[assocOff + byteIndex];
            }

            for (int byteIndex = 0; byteIndex < cipher.GetPosition(); byteIndex++)
            {
                macBlock[byteIndex] ^= buffer[byteIndex];
            }

            cipher.TransformBlock(macBlock, 0, macBlock, 0);

            return;
        }

        for (int byteIndex = 0; byteIndex < cipher.GetPosition(); byteIndex++)
        {
            macBlock[byteIndex] ^= buffer[byteIndex];
        }

        cipher.TransformBlock(macBlock, 0, macBlock, 0);

        // Handles one block per pass; 32 bytes of associated data with a 16-byte block take two
        // passes.
        int authLen = assocLen;
        while (authLen != 0)
        {
            for (int byteIndex = 0; byteIndex < cipher.GetPosition(); byteIndex++)
            {
                macBlock[byteIndex] ^= assocText[byteIndex + assocOff];
            }

            cipher.TransformBlock(macBlock, 0, macBlock, 0);

            assocOff += cipher.GetPosition();
            authLen -= cipher.GetPosition();
        }
    }

    /// <summary>
    /// Payload is only buffered, so no output is produced before the final call.
    /// </summary>
    public int ProcessCipherByte(byte input, byte[] output, int outOff)
    {
        data.WriteByte(input);
        return 0;
    }

    public int BufferCipherBytes(byte[] input, int inOff, int len, byte[] output, int outOff)
    {
        ArgumentGuard.CheckInputLength(input, inOff, len, StringPool.Lookup(-188386451));

        data.Write(input, inOff, len);

        return 0;
    }

    public int ProcessFinal(byte[] input, int inOff, int len, byte[] output, int outOff)
    {
        ArgumentGuard.CheckInputLength(input, inOff, len, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(output, outOff, len, StringPool.Lookup(-188389629));

        // When no associated text is buffered, the header block is not processed, and the MAC
        // chain starts from macBlock as left by construction or Reset.
        if (associatedText.Length > 0L)
        {
            byte[] aad = associatedText.GetBuffer();
            int aadLen = (int)associatedText.Length;
            // On decryption the buffered input ends with the tag, so the tag bytes are left out of
            // the payload length written into the header.
            int dataLen = forEncryption ? (int)data.Length : (int)data.Length - macSize;

            ProcessAad(aad, 0, aadLen, dataLen);
        }

        if (forEncryption)
        {
            // The payload must be whole blocks. The MAC is taken over the plaintext, each block is
            // XORed with keystream from successive counter values, and the next counter value
            // masks the tag written after the ciphertext. With a 16-byte block and tag, a 32-byte
            // payload uses s[0] raised by 1 and 2 for the data and by 3 for the tag, and 48 is
            // returned.
            ArgumentGuard.ThrowIf(len % cipher.GetPosition() != 0, StringPool.Lookup(-188374671));

            CalculateMac(input, inOff, len);
            cipher.TransformBlock(nonce, 0, s, 0);

            int totalLength = len;
            while (totalLength > 0)
            {
                ProcessBlock(input, inOff, len, output, outOff);
                totalLength -= cipher.GetPosition();
                inOff += cipher.GetPosition();
                outOff += cipher.GetPosition();
            }

            for (int byteIndex = 0; byteIndex < counter.Length; byteIndex++)
            {
                s[byteIndex] += counter[byteIndex];
            }

            cipher.TransformBlock(s, 0, buffer, 0);

            for (int byteIndex = 0; byteIndex < macSize; byteIndex++)
            {
                output[outOff + byteIndex] = (byte)(buffer[byteIndex] ^ macBlock[byteIndex]);
            }

            Array.Copy(macBlock, 0, mac, 0, macSize);

            Reset();

            return len + macSize;
        }

        // For decryption the input must be whole blocks of ciphertext followed by the tag.
        ArgumentGuard.ThrowIf((len - macSize) % cipher.GetPosition() != 0, StringPool.Lookup(-188374671));

        cipher.TransformBlock(nonce, 0, s, 0);

        // Counts every full block, including a tag that is one block long. With a 16-byte block
        // and tag, a 48-byte input runs three passes, so the third pass decrypts the tag into
        // output and the branch below is skipped. With an 8-byte tag, 40 bytes run two passes, and
        // the branch below unmasks the remaining 8 tag bytes.
        int blocksNum = len / cipher.GetPosition();
        for (int blockNum = 0; blockNum < blocksNum; blockNum++)
        {
            ProcessBlock(input, inOff, len, output, outOff);

            inOff += cipher.GetPosition();
            outOff += cipher.GetPosition();
        }

        if (len > inOff)
        {
            for (int byteIndex = 0; byteIndex < counter.Length; byteIndex++)
            {
                s[byteIndex] += counter[byteIndex];
            }

            cipher.TransformBlock(s, 0, buffer, 0);

            for (int byteIndex = 0; byteIndex < macSize; byteIndex++)
            {
                output[outOff + byteIndex] = (byte)(buffer[byteIndex] ^ input[inOff + byteIndex]);
            }

            outOff += macSize;
        }

        for (int byteIndex = 0; byteIndex < counter.Length; byteIndex++)
        {
            s[byteIndex] += counter[byteIndex];
        }

        cipher.TransformBlock(s, 0, buffer, 0);

        // buffer is replaced by the unmasked tag, which is the last macSize bytes written to
        // output; the MAC is then recomputed over the plaintext that precedes it.
        Array.Copy(output, outOff - macSize, buffer, 0, macSize);

        CalculateMac(output, outOff - len, len - macSize);

        Array.Copy(macBlock, 0, mac, 0, macSize);

        byte[] calculatedMac = new byte[macSize];

        Array.Copy(buffer, 0, calculatedMac, 0, macSize);

        // Throws CryptoException2 when the tags differ; by then output already holds the decrypted
        // bytes.
        if (!ByteUtil.mhc(mac, calculatedMac))
        {
            throw new CryptoException2(StringPool.Lookup(-188374702));
        }

        Reset();

        return len - macSize;
    }

    /// <summary>
    /// Advances the counter before encrypting, so the first block uses the encrypted nonce plus one
    /// in its first byte.
    /// </summary>
    private void ProcessBlock(byte[] input, int inOff, int len, byte[] output, int outOff)
    {
        for (int byteIndex = 0; byteIndex < counter.Length; byteIndex++)
        {
            s[byteIndex] += counter[byteIndex];
        }

        cipher.TransformBlock(s, 0, buffer, 0);

        for (int byteIndex = 0; byteIndex < cipher.GetPosition(); byteIndex++)
        {
            output[outOff + byteIndex] = (byte)(buffer[byteIndex] ^ input[inOff + byteIndex]);
        }
    }

    /// <summary>
    /// Chains in CBC style: each block is XORed into macBlock and encrypted in place, so the result
    /// depends on every earlier block and on the associated data chained before it.
    /// </summary>
    private void CalculateMac(byte[] authText, int authOff, int len)
    {
        int totalLen = len;
        while (totalLen > 0)
        {
            for (int byteIndex = 0; byteIndex < cipher.GetPosition(); byteIndex++)
            {
                macBlock[byteIndex] ^= authText[authOff + byteIndex];
            }

            cipher.TransformBlock(macBlock, 0, macBlock, 0);

            totalLen -= cipher.GetPosition();
            authOff += cipher.GetPosition();
        }
    }

    /// <summary>
    /// Runs the final step over the whole buffered payload. The data's Length bounds it, not the
    /// size of the array, because GetBuffer can return spare capacity.
    /// </summary>
    public int DoFinal(byte[] output, int outOff)
    {
        byte[] buf = data.GetBuffer();
        int bufLen = (int)data.Length;

        int len = ProcessFinal(buf, 0, bufLen, output, outOff);

        Reset();

        return len;
    }

    /// <summary>
    /// Returns the chained MAC before masking, as set by the most recent final call.
    /// </summary>
    public byte[] GetMac()
    {
        return ByteUtil.mhb(mac);
    }

    public int GetUpdateOutputSize(int len)
    {
        return len;
    }

    /// <summary>
    /// Output size for encryption is payload plus tag: for example, 32 + 16 = 48.
    /// </summary>
    public int GetOutputSize(int len)
    {
        return len + macSize;
    }

    /// <summary>
    /// The nonce and s are left unchanged, because s is rebuilt from the nonce at the start of each
    /// final call.
    /// </summary>
    public void Reset()
    {
        ByteUtil.mhb(G1, (byte)0);
        ByteUtil.mhb(buffer, (byte)0);
        ByteUtil.mhb(counter, (byte)0);
        ByteUtil.mhb(macBlock, (byte)0);

        counter[0] = 1;

        data.SetLength(0L);
        associatedText.SetLength(0L);

        if (initialAssociatedText != null)
        {
            BufferDataBytes(initialAssociatedText, 0, initialAssociatedText.Length);
        }
    }

    /// <summary>
    /// Writes little-endian: 0x01020304 becomes 04 03 02 01.
    /// </summary>
    private void IntToBytes(int num, byte[] outBytes, int outOff)
    {
        outBytes[outOff + 3] = (byte)(num >> 24);
        outBytes[outOff + 2] = (byte)(num >> 16);
        outBytes[outOff + 1] = (byte)(num >> 8);
        outBytes[outOff] = (byte)num;
    }

    /// <summary>
    /// Builds the flag as a binary string. It starts with one bit for associated data, then appends
    /// pooled bits for tag sizes of 8, 16, 32, 48 or 64 bytes; any other size adds nothing. Next
    /// comes nb - 1 in binary, for example 3 as "11" when nb is 4, padded on the left with a pooled
    /// string to at least four characters. The whole string is then read as a base-2 byte.
    /// </summary>
    private byte GetFlag(bool authTextPresents, int macSizeBytes)
    {
        StringBuilder flagByte = new StringBuilder();

        if (authTextPresents)
        {
            flagByte.Append('1');
        }
        else
        {
            flagByte.Append('0');
        }

        switch (macSizeBytes)
        {
            case 8:
                flagByte.Append(StringPool.Lookup(-187867484));
                break;
            case 16:
                flagByte.Append(StringPool.Lookup(-188374741));
                break;
            case 32:
                flagByte.Append(StringPool.Lookup(-187843735));
                break;
            case 48:
                flagByte.Append(StringPool.Lookup(-188374723));
                break;
            case 64:
                flagByte.Append(StringPool.Lookup(-188341574));
                break;
        }

        string binaryNb = Convert.ToString(nb - 1, 2);
        while (binaryNb.Length < 4)
        {
            binaryNb = new StringBuilder(binaryNb).Insert(0, StringPool.Lookup(-187721598)).ToString();
        }

        flagByte.Append(binaryNb);

        return (byte)Convert.ToInt32(flagByte.ToString(), 2);
    }
}
