/*
 * Performs CCM authenticated encryption and decryption over a 16-byte block cipher: encryption
 * outputs the ciphertext followed by a tag, and decryption checks that trailing tag and strips it.
 * Configure sets the nonce, tag length, key and optional associated text. Further associated bytes
 * and all payload bytes are buffered in two memory streams, and no output appears until Read or
 * ProcessPacket handles the whole message in one pass. ProcessPacketInto builds the counter block
 * from the nonce, and CalculateMac computes the CBC-MAC over a formatted first block, the
 * associated data and the plaintext. Read and Configure each clear both buffers through Flush.
 */
using System;
using System.IO;

#pragma warning disable 1591

/// <summary>
/// Implementation of the CCM (counter with CBC-MAC) block cipher mode with a block size of 16.
/// </summary>
internal sealed class CcmCipherStream : ILayoutIndexer, IBinaryChannel
{
    private const int mBlockSize = 16;

    private readonly IStreamDecoder mCipher;
    /// <summary>
    /// Always 16 bytes. ProcessPacketInto leaves the last computed or received tag here, and
    /// ReadBytes returns its first mMacSize bytes.
    /// </summary>
    private readonly byte[] mMac;
    private bool mForEncryption;
    private byte[] mNonce;
    /// <summary>
    /// Associated text supplied through CcmParameters. It is authenticated together with any bytes
    /// streamed into mAssociatedStream, and this text goes first.
    /// </summary>
    private byte[] mAssociatedText;
    private int mMacSize;
    private ICipherParameters2 mKeyParameter;
    /// <summary>
    /// Associated bytes from WriteByte/WriteBytes and payload bytes from ReadInto/Copy. Both are
    /// consumed in full by Read and then emptied.
    /// </summary>
    private readonly MemoryStream mAssociatedStream = new MemoryStream();
    private readonly MemoryStream mDataStream = new MemoryStream();

    /// <summary>
    /// CCM is defined only for a 16-byte block, so any other cipher is rejected here.
    /// </summary>
    public CcmCipherStream(IStreamDecoder cipher)
    {
        mCipher = cipher;
        mMac = new byte[mBlockSize];

        if (cipher.Size() != mBlockSize)
            throw new ArgumentException(StringTable.GetString(1246158065) + mBlockSize.ToString() + StringTable.GetString(1247084107));
    }

    public IStreamDecoder GetEntry()
    {
        return mCipher;
    }

    /// <summary>
    /// With AesKey, the IV becomes the nonce and the tag is fixed at 64 bits (8 bytes). A null key
    /// keeps the previous key, so a new nonce can be applied to the same key.
    /// </summary>
    public void Configure(bool forEncryption, ICipherParameters2 parameters)
    {
        mForEncryption = forEncryption;
        ICipherParameters2 keyParameter;

        CcmParameters ccmParameters = parameters as CcmParameters;
        if (ccmParameters != null)
        {
            mNonce = ccmParameters.GetNonce();
            mAssociatedText = ccmParameters.GetAssociatedText();
            mMacSize = GetMacSize(forEncryption, ccmParameters.GetMacSize());
            keyParameter = ccmParameters.GetKey();
        }
        else
        {
            AesKey aesKey = parameters as AesKey;
            if (aesKey != null)
            {
                mNonce = aesKey.GetIV();
                mAssociatedText = null;
                mMacSize = GetMacSize(forEncryption, 64);
                keyParameter = aesKey.GetParameters();
            }
            else
            {
                throw new ArgumentException(StringTable.GetString(1246158029));
            }
        }

        if (keyParameter != null)
            mKeyParameter = keyParameter;

        // CCM allows nonces of 7 to 13 bytes, which leaves 15 - nonceLength (8 down to 2) bytes
        // for the message length field.
        if (mNonce.Length < 7 || mNonce.Length > 13)
            throw new ArgumentException(StringTable.GetString(1246157990));

        // Discards data buffered under the previous settings.
        Flush();
    }

    public string ReadString()
    {
        return mCipher.AlgorithmName() + StringTable.GetString(1246157941);
    }

    public int GetIndex()
    {
        return mCipher.Size();
    }

    public void WriteByte(byte value)
    {
        mAssociatedStream.WriteByte(value);
    }

    public void WriteBytes(byte[] input, int offset, int length)
    {
        mAssociatedStream.Write(input, offset, length);
    }

    /// <summary>
    /// Payload is only buffered, so 0 bytes are written. Output appears only when Read is called.
    /// </summary>
    public int ReadInto(byte value, byte[] output, int outOffset)
    {
        mDataStream.WriteByte(value);
        return 0;
    }

    public int Copy(byte[] input, int inOffset, int length, byte[] output, int outOffset)
    {
        ArgumentChecker.CheckInput(input, inOffset, length, StringTable.GetString(1247082355));
        mDataStream.Write(input, inOffset, length);
        return 0;
    }

    /// <summary>
    /// Processes all buffered payload in one call, then clears the buffers so the next message
    /// starts empty.
    /// </summary>
    public int Read(byte[] output, int outOffset)
    {
        byte[] data = mDataStream.GetBuffer();
        int dataLength = Convert.ToInt32(mDataStream.Length);
        int length = ProcessPacketInto(data, 0, dataLength, output, outOffset);
        Flush();
        return length;
    }

    public void Flush()
    {
        mAssociatedStream.SetLength(0);
        mDataStream.SetLength(0);
    }

    public byte[] ReadBytes()
    {
        return ByteUtil.CopyRange(mMac, 0, mMacSize);
    }

    /// <summary>
    /// Nothing is emitted before Read, so no output size is reserved here.
    /// </summary>
    public int Skip(int length)
    {
        return 0;
    }

    /// <summary>
    /// Predicts the output size for buffered plus new bytes. Example: 10 buffered + 30 new with an
    /// 8-byte tag gives 48 when encrypting and 32 when decrypting. Decryption returns 0 if the
    /// input is shorter than the tag.
    /// </summary>
    public int Peek(int length)
    {
        int totalLength = Convert.ToInt32(mDataStream.Length) + length;

        if (mForEncryption)
            return totalLength + mMacSize;

        if (totalLength >= mMacSize)
            return totalLength - mMacSize;

        return 0;
    }

    public byte[] ProcessPacket(byte[] input, int inOffset, int length)
    {
        ArgumentChecker.CheckInput(input, inOffset, length, StringTable.GetString(1247082355));

        byte[] output;
        if (mForEncryption)
        {
            output = new byte[length + mMacSize];
        }
        else
        {
            if (length < mMacSize)
                throw new AuthenticationException(StringTable.GetString(1246039143));

            output = new byte[length - mMacSize];
        }

        ProcessPacketInto(input, inOffset, length, output, 0);
        return output;
    }

    /// <summary>
    /// Writes the result to outBytes and returns its length. The encrypted tag is appended when
    /// encrypting. When decrypting, the tag is removed and verified, and AuthenticationException is
    /// thrown on a mismatch.
    /// </summary>
    public int ProcessPacketInto(byte[] input, int inOffset, int inLen, byte[] outBytes, int outOffset)
    {
        ArgumentChecker.CheckInput(input, inOffset, inLen, StringTable.GetString(1247082355));

        if (mKeyParameter == null)
            throw new InvalidOperationException(StringTable.GetString(1246157922));

        int nonceLength = mNonce.Length;
        int lengthFieldSize = 15 - nonceLength;
        if (lengthFieldSize < 4)
        {
            // A short length field limits the payload size. Example: a 13-byte nonce gives
            // lengthFieldSize 2, so the limit is 1 << 16 = 65536 bytes. Fields of 4 or more bytes
            // are not checked, because the shift would overflow an int.
            int limitLength = 1 << (8 * lengthFieldSize);
            int tagLength = 0;
            if (!mForEncryption)
                tagLength = mMacSize;

            if (inLen - tagLength >= limitLength)
                throw new InvalidOperationException(StringTable.GetString(1246157900));
        }

        // Counter block: byte 0 holds L-1, bytes 1 onward hold the nonce, and the counter bytes
        // start at zero.
        byte[] iv = new byte[mBlockSize];
        iv[0] = (byte)((lengthFieldSize - 1) & 0x07);
        mNonce.CopyTo(iv, 1);

        CounterModeTransform counterCipher = new CounterModeTransform(mCipher);
        counterCipher.Initialize(mForEncryption, new AesKey(mKeyParameter, iv));

        int inIndex = inOffset;
        int outIndex = outOffset;
        int outputLength;

        if (mForEncryption)
        {
            outputLength = inLen + mMacSize;
            ArgumentChecker.CheckOutput(outBytes, outOffset, outputLength, StringTable.GetString(1247080644));

            // The MAC is computed over the plaintext before encryption. Its block is then
            // encrypted first, so it takes the first keystream block and the payload takes the
            // blocks after it.
            CalculateMac(input, inOffset, inLen, mMac);

            byte[] encryptedMac = new byte[mBlockSize];
            counterCipher.ProcessBlock(mMac, 0, encryptedMac, 0);

            // Full blocks are processed while more than 16 bytes remain. Example: with inLen 40,
            // offsets 0 and 16 go through this loop and the last 8 bytes go through lastBlock.
            // With inLen 32, one block goes through the loop and the last full block goes through
            // lastBlock.
            for (; inIndex < inOffset + inLen - mBlockSize; inIndex += mBlockSize)
            {
                counterCipher.ProcessBlock(input, inIndex, outBytes, outIndex);
                outIndex += mBlockSize;
            }

            // The final 1 to 16 bytes are zero-padded into a scratch block, and only the real byte
            // count is copied back out.
            byte[] lastBlock = new byte[mBlockSize];
            Array.Copy(input, inIndex, lastBlock, 0, inLen + inOffset - inIndex);
            counterCipher.ProcessBlock(lastBlock, 0, lastBlock, 0);
            Array.Copy(lastBlock, 0, outBytes, outIndex, inLen + inOffset - inIndex);

            // The tag is cut to mMacSize bytes and placed right after the ciphertext.
            Array.Copy(encryptedMac, 0, outBytes, outOffset + inLen, mMacSize);
        }
        else
        {
            if (inLen < mMacSize)
                throw new AuthenticationException(StringTable.GetString(1246039143));

            outputLength = inLen - mMacSize;
            ArgumentChecker.CheckOutput(outBytes, outOffset, outputLength, StringTable.GetString(1247080644));

            // The received tag is the last mMacSize bytes of the input. It is decrypted in place
            // with the first keystream block, which mirrors the encryption order.
            Array.Copy(input, inOffset + outputLength, mMac, 0, mMacSize);
            counterCipher.ProcessBlock(mMac, 0, mMac, 0);

            // Clears the bytes past the tag length, because the whole 16-byte arrays are compared
            // below.
            for (int i = mMacSize; i != mMac.Length; i++)
                mMac[i] = 0;

            for (; inIndex < inOffset + outputLength - mBlockSize; inIndex += mBlockSize)
            {
                counterCipher.ProcessBlock(input, inIndex, outBytes, outIndex);
                outIndex += mBlockSize;
            }

            byte[] lastBlock = new byte[mBlockSize];
            Array.Copy(input, inIndex, lastBlock, 0, outputLength - (inIndex - inOffset));
            counterCipher.ProcessBlock(lastBlock, 0, lastBlock, 0);
            Array.Copy(lastBlock, 0, outBytes, outIndex, outputLength - (inIndex - inOffset));

            byte[] calculatedMac = new byte[mBlockSize];
            // The MAC is recomputed over the decrypted plaintext, so verification needs the full
            // output already written.
            CalculateMac(outBytes, outOffset, outputLength, calculatedMac);

            if (!ByteUtil.AreEqual(mMac, calculatedMac))
                throw new AuthenticationException(StringTable.GetString(1246157848));
        }

        return outputLength;
    }

    /// <summary>
    /// The MAC length passed to CipherBlockBuffer is mMacSize * 8 bits. Input order is fixed: the
    /// first block, then the associated data with its length prefix and zero padding, then the
    /// payload.
    /// </summary>
    private int CalculateMac(byte[] data, int offset, int length, byte[] macBlock)
    {
        CipherBlockBuffer cMac = new CipherBlockBuffer(mCipher, mMacSize * 8);
        cMac.SetSink(mKeyParameter);

        byte[] firstBlock = new byte[16];
        if (HasAssociatedText())
            firstBlock[0] |= 0x40;

        // Bit 0x40 marks associated data, bits 3 to 5 carry a value derived from
        // cMac.GetPosition(), and bits 0 to 2 carry L-1 for the length field.
        firstBlock[0] |= (byte)((((cMac.GetPosition() - 2) / 2) & 0x07) << 3);
        firstBlock[0] |= (byte)((15 - mNonce.Length - 1) & 0x07);
        Array.Copy(mNonce, 0, firstBlock, 1, mNonce.Length);

        int remaining = length;
        int count = 1;
        // Writes the message length big-endian into the trailing bytes of the first block.
        // Example: length 300 (0x012C) puts 0x2C in byte 15 and 0x01 in byte 14.
        while (remaining > 0)
        {
            firstBlock[firstBlock.Length - count] = (byte)remaining;
            remaining >>= 8;
            count++;
        }

        cMac.Write(firstBlock, 0, firstBlock.Length);

        if (HasAssociatedText())
        {
            int textLength = GetAssociatedTextLength();
            int extra;
            // Lengths below 0xFF00 use a 2-byte prefix. Larger lengths use the marker 0xFF 0xFE
            // followed by 4 length bytes.
            if (textLength < 0xFF00)
            {
                cMac.WriteByte((byte)(textLength >> 8));
                cMac.WriteByte((byte)textLength);
                extra = 2;
            }
            else
            {
                cMac.WriteByte((byte)0xFF);
                cMac.WriteByte((byte)0xFE);
                cMac.WriteByte((byte)(textLength >> 24));
                cMac.WriteByte((byte)(textLength >> 16));
                cMac.WriteByte((byte)(textLength >> 8));
                cMac.WriteByte((byte)textLength);
                extra = 6;
            }

            if (mAssociatedText != null)
                cMac.Write(mAssociatedText, 0, mAssociatedText.Length);

            if (mAssociatedStream.Length > 0)
            {
                byte[] buffer = mAssociatedStream.GetBuffer();
                int bufferLength = Convert.ToInt32(mAssociatedStream.Length);
                cMac.Write(buffer, 0, bufferLength);
            }

            // Pads the prefix plus associated data to a 16-byte boundary. Example: 20 bytes of
            // text with a 2-byte prefix gives 22 % 16 = 6, so 10 zero bytes are written.
            extra = (extra + textLength) % 16;
            if (extra != 0)
            {
                for (int i = extra; i < 16; i++)
                    cMac.WriteByte((byte)0);
            }
        }

        cMac.Write(data, offset, length);

        return cMac.Read(macBlock, 0);
    }

    /// <summary>
    /// Converts bits to bytes, for example 64 to 8. Only encryption enforces 32 to 128 bits in
    /// steps of 16.
    /// </summary>
    private int GetMacSize(bool forEncryption, int requestedMacBits)
    {
        if (forEncryption)
        {
            if (requestedMacBits < 32 || requestedMacBits > 128 || (requestedMacBits & 15) != 0)
                throw new ArgumentException(StringTable.GetString(1246155770));
        }

        return requestedMacBits >> 3;
    }

    /// <summary>
    /// Counts both associated sources, the streamed bytes and the configured text.
    /// </summary>
    private int GetAssociatedTextLength()
    {
        return Convert.ToInt32(mAssociatedStream.Length) + (mAssociatedText == null ? 0 : mAssociatedText.Length);
    }

    private bool HasAssociatedText()
    {
        return GetAssociatedTextLength() > 0;
    }
}
