/*
 * Authenticated encryption and decryption over a 16-byte block cipher in the GCM pattern: the
 * wrapped cipher produces a counter-mode keystream, and a GHASH-style hash, stepped through the
 * multiplier, yields the tag. Process(bool, parameters) must run first: it sets the direction,
 * nonce, tag size and hash subkey and derives the initial counter. After that, associated data
 * goes through Process(byte) and Process(byte[], int, int), and message bytes go through the
 * overloads that write output. Message bytes wait in bufferBlock until a whole block is ready;
 * when decrypting, the last macSize bytes are also held back as a possible tag. Process(byte[],
 * int) finishes the message: it handles the partial tail, appends or checks the tag, and resets
 * per-message state.
 */
using System;

internal sealed class CipherEngine2 : IBufferedSource, IBlockStream
{
    public CipherEngine2(IHashSource cipher) : this(cipher, null)
    {
    }
    [System.Obsolete("Will be removed")]
    public CipherEngine2(IHashSource cipher, ICipher multiplier)
    {
        // The wrapped cipher must report a 16-byte size, because counters, hash state and length
        // blocks are all 16 bytes.
        if (cipher.GetHashSize() != 16)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077767804) + 16.ToString() + StringTable2.Lookup(-2076844885));
        }
        // A null multiplier is allowed; CreateMultiplier then picks the default, so the
        // one-argument constructor gets the same choice.
        if (multiplier == null)
        {
            multiplier = CreateMultiplier();
        }
        this.cipher = cipher;
        this.multiplier = multiplier;
    }
    /// <summary>
    /// Returns SavedStateHolder when SavedStateHolder.IsDisabled() is true, and a GhashEngine
    /// otherwise.
    /// </summary>
    internal static ICipher CreateMultiplier()
    {
        if (SavedStateHolder.IsDisabled())
        {
            return new SavedStateHolder();
        }
        return new GhashEngine();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Process()
    {
        return Source().GetAlgorithmName() + StringTable2.Lookup(-2077754860);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public IHashSource Source()
    {
        return cipher;
    }
    public int Size()
    {
        return 16;
    }
    /// <summary>
    /// Every call starts a new message and clears macBlock, so a tag from the previous message is
    /// no longer returned by Buffer().
    /// </summary>
    public void Process(bool encrypting, ICipherParameters parameters)
    {
        forEncryption = encrypting;
        macBlock = null;
        initialised = true;
        BinaryResourceSource source;
        KeyParameter keyParameter;
        ByteWrapper2 wrapper;
        byte[] newNonce;
        int macSizeBits;
        source = (object)parameters as BinaryResourceSource;
        if (source != null)
        {
            newNonce = source.GetData();
            initialAssociatedText = source.GetSecondaryData();
            macSizeBits = source.GetMode();

            // The tag length in bits must be a whole number of bytes from 32 to 128. For example,
            // 96 gives a macSize of 12, while 100 or 136 throws.
            if (macSizeBits < 32 || macSizeBits > 128 || macSizeBits % 8 != 0)
            {
                throw new System.ArgumentException(StringTable2.Lookup(-2078001281) + macSizeBits);
            }
            macSize = macSizeBits / 8;
            keyParameter = source.GetSource();
        } else
        {
            wrapper = (object)parameters as ByteWrapper2;
            if (wrapper != null)
            {
                newNonce = wrapper.ToArray();
                initialAssociatedText = null;
                // With a ByteWrapper2 there is no initial associated text, and the tag is always
                // the full 16 bytes.
                macSize = 16;
                keyParameter = (KeyParameter)(object)wrapper.GetInner();
            }
            else
            {
                throw new System.ArgumentException(StringTable2.Lookup(-2077754879));
            }
        }
        // When decrypting, the buffer is one block plus macSize, so the final macSize bytes of
        // input can be held back as the possible tag. With macSize 16 the buffer is 32 bytes.
        int bufferLength = encrypting ? 16 : 16 + macSize;
        bufferBlock = new byte[bufferLength];
        if (newNonce.Length < 1)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077754790));
        }
        // When encrypting, the nonce is compared with the previous one using achx. On a match, the
        // call is refused if no new key is given, or if crcf reports that the new key matches
        // lastKey. The same nonce may be reused for decryption.
        if (encrypting && nonce != null && ByteArrayHelper.achx(nonce, newNonce))
        {
            if (keyParameter == null)
            {
                throw new System.ArgumentException(StringTable2.Lookup(-2077754759));
            }
            if (lastKey != null && keyParameter.crcf(lastKey))
            {
                throw new System.ArgumentException(StringTable2.Lookup(-2077754759));
            }
        }
        nonce = newNonce;
        if (keyParameter != null)
        {
            // lastKey records the key from crcf() so the next call can compare against it.
            // Initialising with a null key leaves it as it was.
            lastKey = keyParameter.crcf();
        }
        if (keyParameter != null)
        {
            // The hash subkey is the cipher's output for an all-zero block. It is handed to the
            // multiplier through Encrypt. Setting exponentiator to null makes the finishing step
            // rebuild it for the new subkey.
            cipher.Initialize(true, (ICipherParameters)keyParameter);
            hashSubkey = new byte[16];
            cipher.Transform(hashSubkey, 0, hashSubkey, 0);
            multiplier.Encrypt(hashSubkey);
            exponentiator = null;
        }
        else if (hashSubkey == null)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077754731));
        }
        initialCounter = new byte[16];
        // A 12-byte nonce becomes the initial counter directly, followed by three zero bytes and a
        // final 1. Any other length is hashed instead.
        if (nonce.Length == 12)
        {
            System.Array.Copy((System.Array)nonce, 0, (System.Array)initialCounter, 0, nonce.Length);
            initialCounter[15] = 1;
        }
        else
        {
            // Other nonce lengths are hashed in 16-byte steps and then mixed with a length block
            // whose last 8 bytes hold the nonce length in bits. For example, an 8-byte nonce gives
            // 64.
            GHash(initialCounter, nonce, nonce.Length);
            byte[] lengthBlock = new byte[16];
            EndianBitConverter.WriteUInt64BigEndianAt((ulong)nonce.Length * 8ul, lengthBlock, 8);
            GHashBlock(initialCounter, lengthBlock);
        }
        hashState = new byte[16];
        associatedHash = new byte[16];
        associatedHashPre = new byte[16];
        associatedBlock = new byte[16];
        associatedBlockPos = 0;
        associatedLength = 0ul;
        associatedLengthPre = 0ul;
        // The working counter starts as achy's result for initialCounter, and counter32 mirrors
        // its last four bytes read big-endian. GetNextCounterBlock increments counter32 before
        // each use, so the first data block uses initialCounter plus one.
        counter = ByteArrayHelper.achy(initialCounter);
        counter32 = EndianBitConverter.ReadUInt32BigEndianAt(counter, 12);
        // blocksRemaining starts at 4294967294 and drops by one for each 16-byte block of message
        // data. Every data path throws InvalidOperationException once it would go below zero.
        blocksRemaining = 4294967294U;
        bufferOffset = 0;
        totalLength = 0ul;
        if (initialAssociatedText != null)
        {
            // Initial associated text is fed through the same path as caller-supplied associated
            // data, so it is hashed before any message bytes.
            Process(initialAssociatedText, 0, initialAssociatedText.Length);
        }
    }
    /// <summary>
    /// Returns a copy of the last computed tag so callers cannot alter macBlock. Before any tag
    /// exists, it returns a zero-filled array of macSize bytes.
    /// </summary>
    public byte[] Buffer()
    {
        if (macBlock != null)
        {
            return (byte[])macBlock.Clone();
        }
        return new byte[macSize];
    }
    /// <summary>
    /// Gives the output size for finishing after length more bytes. Encryption adds the tag.
    /// Decryption subtracts it and floors at 0. For example, decrypting with bufferOffset 20,
    /// length 10 and macSize 16 gives 14.
    /// </summary>
    public int Buffer(int length)
    {
        int total = length + bufferOffset;
        if (forEncryption)
        {
            return total + macSize;
        }
        if (total >= macSize)
        {
            return total - macSize;
        }
        return 0;
    }
    /// <summary>
    /// Gives the output size for an update call: whole blocks only, after setting aside the
    /// held-back tag when decrypting. For example, encrypting with bufferOffset 5 and length 40
    /// gives 45 rounded down to 32.
    /// </summary>
    public int Process(int length)
    {
        int total = length + bufferOffset;
        if (!forEncryption)
        {
            if (total < macSize)
            {
                return 0;
            }
            total -= macSize;
        }
        return total - total % 16;
    }
    /// <summary>
    /// Adds one byte of associated data. Only full 16-byte blocks are hashed into associatedHash; a
    /// partial block waits in associatedBlock until it fills or the message finishes.
    /// </summary>
    public void Process(byte input)
    {
        CheckStatus();
        associatedBlock[associatedBlockPos] = input;
        checked
        {
            associatedBlockPos++;
            if (associatedBlockPos == 16)
            {
                GHashBlock(associatedHash, associatedBlock);
                associatedBlockPos = 0;
                associatedLength += 16uL;
            }
        }
    }
    /// <summary>
    /// Adds associated data in bulk. It first tops up any pending partial block, then hashes whole
    /// blocks straight from input, and keeps the remainder in associatedBlock.
    /// </summary>
    public void Process(byte[] input, int off, int len)
    {
        CheckStatus();
        if (associatedBlockPos > 0)
        {
            int available = 16 - associatedBlockPos;
            if (len < available)
            {
                System.Array.Copy((System.Array)input, off, (System.Array)associatedBlock, associatedBlockPos, len);
                associatedBlockPos += len;
                return;
            }
            System.Array.Copy((System.Array)input, off, (System.Array)associatedBlock, associatedBlockPos, available);
            GHashBlock(associatedHash, associatedBlock);
            associatedLength += 16uL;
            off += available;
            len -= available;
        }
        // lastBlockOffset is the last offset where a full 16-byte block still fits. For example,
        // off 0 and len 40 hash blocks at 0 and 16, and the 8 bytes left over become
        // associatedBlockPos.
        int lastBlockOffset = checked(off + len - 16);
        while (off <= lastBlockOffset)
        {
            GHashBlockAt(associatedHash, input, off);
            associatedLength += 16uL;
            off += 16;
        }
        associatedBlockPos = checked(16 + lastBlockOffset - off);
        System.Array.Copy((System.Array)input, off, (System.Array)associatedBlock, 0, associatedBlockPos);
    }
    /// <summary>
    /// Runs once, before the first message block (totalLength 0). It copies the associated data
    /// hashed so far, plus any pending partial block, into associatedHashPre and seeds hashState
    /// with it. associatedBlockPos is left unchanged, so the finishing step can tell whether more
    /// associated data arrived later.
    /// </summary>
    private void InitCipher()
    {
        if (associatedLength > 0uL)
        {
            System.Array.Copy((System.Array)associatedHash, 0, (System.Array)associatedHashPre, 0, 16);
            associatedLengthPre = associatedLength;
        }
        if (associatedBlockPos > 0)
        {
            GHashPartial(associatedHashPre, associatedBlock, 0, associatedBlockPos);
            associatedLengthPre += (ulong)associatedBlockPos;
        }
        if (associatedLengthPre > 0uL)
        {
            System.Array.Copy((System.Array)associatedHashPre, 0, (System.Array)hashState, 0, 16);
        }
    }
    /// <summary>
    /// Adds one message byte. Output appears only when the buffer fills: 16 bytes when encrypting,
    /// or 16 plus macSize when decrypting, so the return value is 16 or 0.
    /// </summary>
    public int Process(byte input, byte[] output, int outOff)
    {
        CheckStatus();
        bufferBlock[bufferOffset] = input;
        checked
        {
            bufferOffset++;
            if (bufferOffset == bufferBlock.Length)
            {
                ArgumentChecks.daah(output, outOff, 16, StringTable2.Lookup(-2076847580));
                if (blocksRemaining == 0)
                {
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077754719));
                }
                blocksRemaining--;
                if (totalLength == 0uL)
                {
                    InitCipher();
                }
                if (forEncryption)
                {
                    EncryptBlock(bufferBlock, 0, output, outOff);
                    bufferOffset = 0;
                }
                else
                {
                    DecryptBlock(bufferBlock, 0, output, outOff);
                    // After decrypting, the macSize bytes that followed the block slide to the
                    // front and stay held back as the possible tag.
                    System.Array.Copy((System.Array)bufferBlock, 16, (System.Array)bufferBlock, 0, macSize);
                    bufferOffset = macSize;
                }
                totalLength += 16uL;
                return 16;
            }
            return 0;
        }
    }
    /// <summary>
    /// Bulk update. Output is always whole blocks, and the returned resultLength equals the value
    /// Process(int) would predict for this len. The limits and InitCipher are checked before any
    /// block is written.
    /// </summary>
    public int Process(byte[] input, int inOff, int len, byte[] output, int outOff)
    {
        CheckStatus();
        ArgumentChecks.daag(input, inOff, len, StringTable2.Lookup(-2076846701));
        int resultLength = checked(bufferOffset + len);
        int available;
        int lastBlockOffset;
        if (forEncryption)
        {
            // resultLength is rounded down to a multiple of 16. For example, bufferOffset 4 and
            // len 40 give 32: one block finished from the buffer, one full block from input, and
            // 12 bytes kept.
            resultLength &= -16;
            if (resultLength > 0)
            {
                ArgumentChecks.daah(output, outOff, resultLength, StringTable2.Lookup(-2076847580));
                uint blockCount = checked((uint)resultLength) >> 4;
                if (blocksRemaining < blockCount)
                {
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077754719));
                }
                blocksRemaining -= blockCount;
                if (totalLength == 0uL)
                {
                    InitCipher();
                }
            }
            if (bufferOffset > 0)
            {
                available = checked(16 - bufferOffset);
                if (len < available)
                {
                    System.Array.Copy((System.Array)input, inOff, (System.Array)bufferBlock, bufferOffset, len);
                    bufferOffset += len;
                    return 0;
                }
                System.Array.Copy((System.Array)input, inOff, (System.Array)bufferBlock, bufferOffset, available);
                inOff += available;
                len -= available;
                EncryptBlock(bufferBlock, 0, output, outOff);
                outOff += 16;
            }
            // Full blocks are taken two at a time where possible, then at most one single block.
            // Any bytes past the last full block go back into bufferBlock.
            lastBlockOffset = checked(inOff + len - 16);
            int lastPairOffset = checked(lastBlockOffset - 16);
            while (inOff <= lastPairOffset)
            {
                EncryptBlocks2(input, inOff, output, outOff);
                inOff += 32;
                outOff += 32;
            }
            if (inOff <= lastBlockOffset)
            {
                EncryptBlock(input, inOff, output, outOff);
                inOff += 16;
            }
            bufferOffset = checked(16 + lastBlockOffset - inOff);
            System.Array.Copy((System.Array)input, inOff, (System.Array)bufferBlock, 0, bufferOffset);
        }
        else
        {
            // Subtracting macSize first keeps the trailing tag-sized bytes out of the output. If
            // the total is below one block plus macSize, the early return below yields 0.
            resultLength -= macSize;
            resultLength &= -16;
            if (resultLength > 0)
            {
                ArgumentChecks.daah(output, outOff, resultLength, StringTable2.Lookup(-2076847580));
                uint blockCount = checked((uint)resultLength) >> 4;
                if (blocksRemaining < blockCount)
                {
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2077754719));
                }
                blocksRemaining -= blockCount;
                if (totalLength == 0uL)
                {
                    InitCipher();
                }
            }
            available = bufferBlock.Length - bufferOffset;
            // Until the buffer (one block plus macSize) would fill, input is only stored.
            if (len < available)
            {
                System.Array.Copy((System.Array)input, inOff, (System.Array)bufferBlock, bufferOffset, len);
                bufferOffset += len;
                return 0;
            }
            // If the buffer already holds a full block plus some tail bytes, that block is
            // decrypted first and the tail shifted down. If the new input still does not fill the
            // buffer, the call stops here and counts its 16 bytes directly.
            if (bufferOffset >= 16)
            {
                DecryptBlock(bufferBlock, 0, output, outOff);
                outOff += 16;
                bufferOffset -= 16;
                System.Array.Copy((System.Array)bufferBlock, 16, (System.Array)bufferBlock, 0, bufferOffset);
                available += 16;
                if (len < available)
                {
                    System.Array.Copy((System.Array)input, inOff, (System.Array)bufferBlock, bufferOffset, len);
                    bufferOffset += len;
                    totalLength += 16uL;
                    return 16;
                }
            }
            // lastBlockOffset leaves a whole bufferBlock length of input unprocessed, so macSize
            // bytes or more stay buffered. For example, macSize 16, empty buffer and len 50 output
            // 32 bytes and keep 18.
            lastBlockOffset = checked(inOff + len - bufferBlock.Length);
            int lastPairOffset = checked(lastBlockOffset - 16);
            available = checked(16 - bufferOffset);
            System.Array.Copy((System.Array)input, inOff, (System.Array)bufferBlock, bufferOffset, available);
            inOff += available;
            DecryptBlock(bufferBlock, 0, output, outOff);
            outOff += 16;
            while (inOff <= lastPairOffset)
            {
                DecryptBlocks2(input, inOff, output, outOff);
                inOff += 32;
                outOff += 32;
            }
            if (inOff <= lastBlockOffset)
            {
                DecryptBlock(input, inOff, output, outOff);
                inOff += 16;
            }
            bufferOffset = checked(bufferBlock.Length + lastBlockOffset - inOff);
            System.Array.Copy((System.Array)input, inOff, (System.Array)bufferBlock, 0, bufferOffset);
        }
        totalLength += (ulong)resultLength;
        return resultLength;
    }
    /// <summary>
    /// Finishes the message. It processes the buffered tail, completes the hash with the lengths,
    /// and builds the tag from the encrypted initial counter. Encryption writes the tag after the
    /// tail; decryption compares it with the held-back bytes.
    /// </summary>
    public int Process(byte[] output, int outOff)
    {
        CheckStatus();
        int extra = bufferOffset;
        if (forEncryption)
        {
            ArgumentChecks.daah(output, outOff, checked(extra + macSize), StringTable2.Lookup(-2076847580));
        }
        else
        {
            // Decryption needs at least macSize buffered bytes for the received tag; otherwise it
            // throws CipherException2 before any output is written.
            if (extra < macSize)
            {
                throw new CipherException2(StringTable2.Lookup(-2078001622));
            }
            extra -= macSize;
            ArgumentChecks.daah(output, outOff, extra, StringTable2.Lookup(-2076847580));
        }
        // An empty message never ran InitCipher during updates, so the associated data hash is
        // moved into hashState here.
        if (totalLength == 0uL)
        {
            InitCipher();
        }
        if (extra > 0)
        {
            if (blocksRemaining == 0)
            {
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077754719));
            }
            blocksRemaining--;
            ProcessPartial(bufferBlock, 0, extra, output, outOff);
        }
        // Any partial associated block is counted now. associatedLength then exceeds
        // associatedLengthPre only if associated data was added after InitCipher ran.
        associatedLength = checked(associatedLength + (uint)associatedBlockPos);
        if (associatedLength > associatedLengthPre)
        {
            if (associatedBlockPos > 0)
            {
                GHashPartial(associatedHash, associatedBlock, 0, associatedBlockPos);
            }
            if (associatedLengthPre > 0uL)
            {
                FieldArithmetic.bkxf(associatedHash, associatedHashPre);
            }
            // blockCount is the number of 16-byte message blocks, rounded up. For example,
            // totalLength 40 gives (320 + 127) >> 7 = 3. The exponentiator, built once per subkey,
            // fills powerBlock for that count. FieldArithmetic.bkxe combines it with the late
            // associated data hash before that hash is folded into hashState.
            long blockCount = checked((long)checked(totalLength * 8u) + 127 >> 7);
            byte[] powerBlock = new byte[16];
            if (exponentiator == null)
            {
                exponentiator = new qqq();
                exponentiator.Append(hashSubkey);
            }
            exponentiator.Append(blockCount, powerBlock);
            FieldArithmetic.bkxe(associatedHash, powerBlock);
            FieldArithmetic.bkxf(hashState, associatedHash);
        }
        byte[] lengthBlock = new byte[16];
        // The length block holds the associated data length in bits in bytes 0 to 7 and the
        // message length in bits in bytes 8 to 15.
        EndianBitConverter.WriteUInt64BigEndianAt(checked(associatedLength * 8), lengthBlock, 0);
        EndianBitConverter.WriteUInt64BigEndianAt(checked(totalLength * 8), lengthBlock, 8);
        GHashBlock(hashState, lengthBlock);
        byte[] tag = new byte[16];
        cipher.Transform(initialCounter, 0, tag, 0);
        FieldArithmetic.bkxf(tag, hashState);
        int result = extra;
        macBlock = new byte[macSize];
        System.Array.Copy((System.Array)tag, 0, (System.Array)macBlock, 0, macSize);
        if (forEncryption)
        {
            // When encrypting, bufferOffset still equals extra here, so the tag lands immediately
            // after the final output bytes.
            System.Array.Copy((System.Array)macBlock, 0, (System.Array)output, checked(outOff + bufferOffset), macSize);
            result = checked(extra + macSize);
        }
        else
        {
            byte[] receivedMac = new byte[macSize];
            System.Array.Copy((System.Array)bufferBlock, extra, (System.Array)receivedMac, 0, macSize);
            // On a mismatch, CipherException2 is thrown after the plaintext tail has already been
            // written to output, and Reset is not reached.
            if (!ByteArrayHelper.achz(macBlock, receivedMac))
            {
                throw new CipherException2(StringTable2.Lookup(-2077754632));
            }
        }
        // macBlock is kept, so Buffer() can still return the tag after the message ends.
        Reset(false);
        return result;
    }
    /// <summary>
    /// Abandons the current message and also drops the last tag.
    /// </summary>
    public void Flush()
    {
        Reset(true);
    }
    /// <summary>
    /// Restores per-message state from initialCounter. Encryption is then left uninitialised, which
    /// forces a new Process(bool, parameters) and nonce before the next message. Decryption stays
    /// ready and re-feeds the initial associated text.
    /// </summary>
    private void Reset(bool clearMac)
    {
        hashState = new byte[16];
        associatedHash = new byte[16];
        associatedHashPre = new byte[16];
        associatedBlock = new byte[16];
        associatedBlockPos = 0;
        associatedLength = 0uL;
        associatedLengthPre = 0uL;
        counter = ByteArrayHelper.achy(initialCounter);
        counter32 = EndianBitConverter.ReadUInt32BigEndianAt(counter, 12);
        blocksRemaining = 4294967294U;
        bufferOffset = 0;
        totalLength = 0uL;
        if (bufferBlock != null)
        {
            ByteArrayHelper.achy(bufferBlock, (byte)0);
        }
        if (clearMac)
        {
            macBlock = null;
        }
        if (forEncryption)
        {
            initialised = false;
            return;
        }
        if (initialAssociatedText != null)
        {
            Process(initialAssociatedText, 0, initialAssociatedText.Length);
        }
    }
    /// <summary>
    /// Decrypts one block: the ciphertext bytes go into hashState, and the same bytes combined with
    /// the next keystream block become output. The multiplier then steps hashState.
    /// </summary>
    private void DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        byte[] counterBlock = new byte[16];
        GetNextCounterBlock(counterBlock);
        for (int i = 0; i < 16; i += 4)
        {
            byte b0 = input[checked(inOff + i)];
            byte b1 = input[checked(checked(inOff + i) + 1)];
            byte b2 = input[checked(checked(inOff + i) + 2)];
            byte b3 = input[checked(checked(inOff + i) + 3)];
            checked
            {
                hashState[i] ^= b0;
                hashState[i + 1] ^= b1;
                hashState[i + 2] ^= b2;
                hashState[i + 3] ^= b3;
                output[outOff + i] = (byte)(b0 ^ counterBlock[i]);
                output[outOff + i + 1] = (byte)(b1 ^ counterBlock[i + 1]);
                output[outOff + i + 2] = (byte)(b2 ^ counterBlock[i + 2]);
                output[outOff + i + 3] = (byte)(b3 ^ counterBlock[i + 3]);
            }
        }
        multiplier.Decrypt(hashState);
    }
    /// <summary>
    /// Two consecutive blocks, with the same effect as calling DecryptBlock twice.
    /// </summary>
    private void DecryptBlocks2(byte[] input, int inOff, byte[] output, int outOff)
    {
        byte[] counterBlock = new byte[16];
        GetNextCounterBlock(counterBlock);
        for (int i = 0; i < 16; i += 4)
        {
            byte b0 = input[checked(inOff + i)];
            byte b1 = input[checked(checked(inOff + i) + 1)];
            byte b2 = input[checked(checked(inOff + i) + 2)];
            byte b3 = input[checked(checked(inOff + i) + 3)];
            checked
            {
                hashState[i] ^= b0;
                hashState[i + 1] ^= b1;
                hashState[i + 2] ^= b2;
                hashState[i + 3] ^= b3;
                output[outOff + i] = (byte)(b0 ^ counterBlock[i]);
                output[outOff + i + 1] = (byte)(b1 ^ counterBlock[i + 1]);
                output[outOff + i + 2] = (byte)(b2 ^ counterBlock[i + 2]);
                output[outOff + i + 3] = (byte)(b3 ^ counterBlock[i + 3]);
            }
        }
        multiplier.Decrypt(hashState);
        inOff = checked(inOff + 16);
        outOff = checked(outOff + 16);
        GetNextCounterBlock(counterBlock);
        for (int i = 0; i < 16; i += 4)
        {
            byte b4 = input[checked(inOff + i)];
            byte b5 = input[checked(checked(inOff + i) + 1)];
            byte b6 = input[checked(checked(inOff + i) + 2)];
            byte b7 = input[checked(checked(inOff + i) + 3)];
            checked
            {
                hashState[i] ^= b4;
                hashState[i + 1] ^= b5;
                hashState[i + 2] ^= b6;
                hashState[i + 3] ^= b7;
                output[outOff + i] = (byte)(b4 ^ counterBlock[i]);
                output[outOff + i + 1] = (byte)(b5 ^ counterBlock[i + 1]);
                output[outOff + i + 2] = (byte)(b6 ^ counterBlock[i + 2]);
                output[outOff + i + 3] = (byte)(b7 ^ counterBlock[i + 3]);
            }
        }
        multiplier.Decrypt(hashState);
    }
    /// <summary>
    /// Encrypts one block: input combined with the next keystream block gives the ciphertext, which
    /// is both written out and mixed into hashState. Only ciphertext ever enters the hash, in both
    /// directions.
    /// </summary>
    private void EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
    {
        byte[] counterBlock = new byte[16];
        GetNextCounterBlock(counterBlock);
        for (int i = 0; i < 16; i += 4)
        {
            byte b0 = checked((byte)(counterBlock[i] ^ input[checked(inOff + i)]));
            byte b1 = checked((byte)(counterBlock[i + 1] ^ input[checked(checked(inOff + i) + 1)]));
            byte b2 = checked((byte)(counterBlock[i + 2] ^ input[checked(checked(inOff + i) + 2)]));
            byte b3 = checked((byte)(counterBlock[i + 3] ^ input[checked(checked(inOff + i) + 3)]));
            checked
            {
                hashState[i] ^= b0;
                hashState[i + 1] ^= b1;
                hashState[i + 2] ^= b2;
                hashState[i + 3] ^= b3;
                output[outOff + i] = b0;
                output[outOff + i + 1] = b1;
                output[outOff + i + 2] = b2;
                output[outOff + i + 3] = b3;
            }
        }
        multiplier.Decrypt(hashState);
    }
    /// <summary>
    /// Two consecutive blocks, with the same effect as calling EncryptBlock twice.
    /// </summary>
    private void EncryptBlocks2(byte[] input, int inOff, byte[] output, int outOff)
    {
        byte[] counterBlock = new byte[16];
        GetNextCounterBlock(counterBlock);
        for (int i = 0; i < 16; i += 4)
        {
            byte b0 = checked((byte)(counterBlock[i] ^ input[checked(inOff + i)]));
            byte b1 = checked((byte)(counterBlock[i + 1] ^ input[checked(checked(inOff + i) + 1)]));
            byte b2 = checked((byte)(counterBlock[i + 2] ^ input[checked(checked(inOff + i) + 2)]));
            byte b3 = checked((byte)(counterBlock[i + 3] ^ input[checked(checked(inOff + i) + 3)]));
            checked
            {
                hashState[i] ^= b0;
                hashState[i + 1] ^= b1;
                hashState[i + 2] ^= b2;
                hashState[i + 3] ^= b3;
                output[outOff + i] = b0;
                output[outOff + i + 1] = b1;
                output[outOff + i + 2] = b2;
                output[outOff + i + 3] = b3;
            }
        }
        multiplier.Decrypt(hashState);
        inOff = checked(inOff + 16);
        outOff = checked(outOff + 16);
        GetNextCounterBlock(counterBlock);
        for (int i = 0; i < 16; i += 4)
        {
            byte b4 = checked((byte)(counterBlock[i] ^ input[checked(inOff + i)]));
            byte b5 = checked((byte)(counterBlock[i + 1] ^ input[checked(checked(inOff + i) + 1)]));
            byte b6 = checked((byte)(counterBlock[i + 2] ^ input[checked(checked(inOff + i) + 2)]));
            byte b7 = checked((byte)(counterBlock[i + 3] ^ input[checked(checked(inOff + i) + 3)]));
            checked
            {
                hashState[i] ^= b4;
                hashState[i + 1] ^= b5;
                hashState[i + 2] ^= b6;
                hashState[i + 3] ^= b7;
                output[outOff + i] = b4;
                output[outOff + i + 1] = b5;
                output[outOff + i + 2] = b6;
                output[outOff + i + 3] = b7;
            }
        }
        multiplier.Decrypt(hashState);
    }
    /// <summary>
    /// Increments only the last four counter bytes, big-endian. Because the addition is checked,
    /// passing uint.MaxValue throws OverflowException. The cipher's output for the counter is the
    /// keystream block.
    /// </summary>
    private void GetNextCounterBlock(byte[] block)
    {
        counter32 = checked(counter32 + 1U);
        EndianBitConverter.WriteUInt32BigEndianAt(counter32, counter, 12);
        cipher.Transform(counter, 0, block, 0);
    }
    /// <summary>
    /// Handles the final partial block in place in buffer. Encryption hashes the bytes after
    /// combining them with the keystream, decryption before, so the hash always covers ciphertext.
    /// totalLength grows by the partial length.
    /// </summary>
    private void ProcessPartial(byte[] buffer, int offset, int length, byte[] output, int outOff)
    {
        byte[] counterBlock = new byte[16];
        GetNextCounterBlock(counterBlock);
        if (forEncryption)
        {
            FieldArithmetic.bkxe(buffer, offset, counterBlock, 0, length);
            GHashPartial(hashState, buffer, offset, length);
        }
        else
        {
            GHashPartial(hashState, buffer, offset, length);
            FieldArithmetic.bkxe(buffer, offset, counterBlock, 0, length);
        }
        System.Array.Copy((System.Array)buffer, offset, (System.Array)output, outOff, length);
        totalLength = checked(totalLength + (uint)length);
    }
    /// <summary>
    /// Hashes data in 16-byte steps with a shorter last step. For example, 20 bytes are processed
    /// as 16 and then 4.
    /// </summary>
    private void GHash(byte[] state, byte[] data, int length)
    {
        for (int i = 0; i < length; i += 16)
        {
            int blockLength = System.Math.Min(checked(length - i), 16);
            GHashPartial(state, data, i, blockLength);
        }
    }
    /// <summary>
    /// Each hash step mixes a block into state with FieldArithmetic, then lets the multiplier act
    /// on state.
    /// </summary>
    private void GHashBlock(byte[] state, byte[] block)
    {
        FieldArithmetic.bkxf(state, block);
        multiplier.Decrypt(state);
    }
    private void GHashBlockAt(byte[] state, byte[] data, int offset)
    {
        FieldArithmetic.bkxe(state, data, offset);
        multiplier.Decrypt(state);
    }
    private void GHashPartial(byte[] state, byte[] data, int offset, int length)
    {
        FieldArithmetic.bkxe(state, data, offset, length);
        multiplier.Decrypt(state);
    }
    /// <summary>
    /// Every data and associated data entry point calls this first. Once an encryption message
    /// finishes, the engine stays uninitialised until it is initialised again.
    /// </summary>
    private void CheckStatus()
    {
        if (!initialised)
        {
            if (forEncryption)
            {
                throw new System.InvalidOperationException(StringTable2.Lookup(-2077754086));
            }
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077754071));
        }
    }
    private readonly IHashSource cipher;
    private readonly ICipher multiplier;
    private int macSize;
    private bool forEncryption;
    private bool initialised;
    /// <summary>
    /// Key bytes from the last initialisation, compared against when an encryption nonce repeats.
    /// </summary>
    private byte[] lastKey;
    private ulong associatedLength;
    private ulong associatedLengthPre;
    /// <summary>
    /// Created lazily in the finishing step and cleared whenever a new key changes hashSubkey.
    /// </summary>
    private ByteMultiplierBase exponentiator;
    private byte[] nonce;
    private byte[] initialAssociatedText;
    private byte[] hashSubkey;
    private byte[] initialCounter;
    /// <summary>
    /// Holds unprocessed message bytes. Its length depends on direction and is set by each
    /// initialisation.
    /// </summary>
    private byte[] bufferBlock;
    private byte[] macBlock;
    private byte[] hashState;
    /// <summary>
    /// associatedHash keeps hashing all associated data. associatedHashPre and associatedLengthPre
    /// are the copy InitCipher took when message data began.
    /// </summary>
    private byte[] associatedHash;
    private byte[] associatedHashPre;
    private byte[] counter;
    private uint counter32;
    /// <summary>
    /// Blocks still permitted for this message, counted down per 16 bytes.
    /// </summary>
    private uint blocksRemaining;
    private int bufferOffset;
    /// <summary>
    /// Message bytes processed so far. It is zero only before the first block, which is how the
    /// data paths decide to call InitCipher.
    /// </summary>
    private ulong totalLength;
    private byte[] associatedBlock;
    private int associatedBlockPos;
}
