using System;

/// <summary>
/// Collects input bytes into blocks and passes each full block to the underlying transform.
/// </summary>
internal class BlockBufferedTransform : ByteTransform2
{
    protected BlockBufferedTransform()
    {
    }

    public BlockBufferedTransform(IStreamDecoder outStm)
        : this(afp.acdu(outStm))
    {

    }

    /// <summary>
    /// The block size comes from the encoder and must be at least 1. The buffer holds exactly one
    /// pending block.
    /// </summary>
    public BlockBufferedTransform(IStreamChain dataEncoder)
    {
        if (dataEncoder == null)
            throw new ArgumentNullException(StringTable.cgza(1246043285));
        int blockSize = dataEncoder.Size();
        if (blockSize < 1)
            throw new ArgumentException(StringTable.cgza(1246043266), StringTable.cgza(1246043236));
        this.mEncoder = dataEncoder;
        this.mBuffer = new byte[blockSize];
        this.mBufferCount = 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Description()
    {
        return ((IStreamDecoder)mEncoder).AlgorithmName();
    }

    /// <summary>
    /// Next block should be the last.
    /// </summary>
    public override void Configure(bool finalBlock, ICipherParameters2 cryptKey)
    {
        // Reset runs before the encoder is initialized, so bytes buffered under an earlier
        // configuration are discarded.
        this.finalBlock = finalBlock;
        cryptKey = KeyFactory.cobx(cryptKey);
        Reset();

        ((IStreamDecoder)mEncoder).Initialize(finalBlock, cryptKey);
    }

    /// <summary>
    /// Gets the size of the input data block.
    /// </summary>
    public override int GetBlockSize()
    {
        return mEncoder.Size();
    }

    /// <summary>
    /// Maximum output size with this much input.
    /// </summary>
    public override int GetOutputSize(int fillerSize)
    {
        // Counts buffered plus new bytes, including a partial tail that FinishInto emits unpadded.
        return mBufferCount + fillerSize;
    }

    /// <summary>
    /// Minimum output size with this much input.
    /// </summary>
    public override int GetPaddedSize(int fillerSize)
    {
        return eeev(mBufferCount + fillerSize, mBuffer.Length);
    }

    /// <summary>
    /// Processes a byte.
    /// </summary>
    public override byte[] ProcessByte(byte aByte)
    {
        int minLength = GetPaddedSize(1);
        // Null is passed when no output is expected; the byte is then only buffered.
        byte[] outBuffer = (minLength > 0 ? new byte[minLength] : null);
        int cb2 = ProcessByteInto(aByte, outBuffer, 0);

        // Optimized return in case if owner buffer was larger than we needed.
        if (minLength > 0 && cb2 < minLength)
            return ByteUtil.bxfu(outBuffer, cb2);

        return outBuffer;
    }

    /// <summary>
    /// Buffers a byte and processes the block once it is full.
    /// </summary>
    public override int ProcessByteInto(byte b, byte[] crypted, int cryptOffset)
    {
        // The counter is cleared before the block is processed, so the buffer is ready for the
        // next byte. Until the block fills, no output is produced and 0 is returned.
        mBuffer[mBufferCount++] = b; // Пишем значение в буффер.
        if (mBufferCount == mBuffer.Length) // Если буфер полностью оказался заполнен данными
        {
            ArgumentChecker.efmf(crypted, cryptOffset, mBuffer.Length, StringTable.cgza(1247080644));
            mBufferCount = 0;
            return ((IStreamDecoder)mEncoder).ProcessBlock(mBuffer, 0, crypted, cryptOffset);
        }
        else
            return 0;
    }

    /// <summary>
    /// Processes a byte block.
    /// </summary>
    public override byte[] ProcessBytes(byte[] aBlock, int offset, int count)
    {
        if (aBlock == null)
            throw new ArgumentNullException(StringTable.cgza(1246043217));
        if (count < 1)
            return null;

        int minLength = GetPaddedSize(count);
        byte[] outBuffer = (minLength > 0 ? new byte[minLength] : null);
        int cb2 = ProcessBytesInto(aBlock, offset, count, outBuffer, 0);

        // Optimized return in case if owner buffer was larger than we needed.
        if (minLength > 0 && cb2 < minLength)
            return ByteUtil.bxfu(outBuffer, cb2);

        return outBuffer;
    }

    /// <summary>
    /// Processes a byte block.
    /// </summary>
    public override int ProcessBytesInto(byte[] inBuffer, int inOffset, int inCount, byte[] crypted, int cryptOffset)
    {
        int retVal = 0;
        if (inCount < 1)
        {
            if (inCount < 0)
                throw new ArgumentException(StringTable.cgza(1247080686));
            return 0;
        }

        int blockSize = mBuffer.Length;
        // This is the number of bytes still needed to complete the pending block. Example: block
        // 16 with 10 buffered gives 6. With 40 input bytes, 6 complete the block, two blocks of 16
        // go straight from the input, and 2 stay buffered.
        int cbLeftOver = blockSize - mBufferCount;

        if (inCount >= cbLeftOver)
        {
            // First fill the leftovers and process them.
            int minLength = this.GetPaddedSize(inCount);
            ArgumentChecker.efmf(crypted, cryptOffset, minLength, StringTable.cgza(1247080644));
            System.Array.Copy(inBuffer, inOffset, mBuffer, mBufferCount, cbLeftOver);
            inOffset += cbLeftOver;
            inCount -= cbLeftOver;

            // When output and input share one array and eeev reports overlap, the remaining input
            // is copied first. This keeps written output from overwriting unread input.
            if (crypted == inBuffer && eeev(cryptOffset, blockSize, inOffset, inCount))
            {
                inBuffer = new byte[inCount];
                System.Array.Copy(crypted, inOffset, inBuffer, 0, inCount);
                inOffset = 0;
            }

            retVal = ((IStreamDecoder)mEncoder).ProcessBlock(mBuffer, 0, crypted, cryptOffset);
            mBufferCount = 0;

            // Whole blocks are processed directly from the input. retVal also serves as the
            // running output offset.
            while (inCount >= blockSize)
            {
                retVal += ((IStreamDecoder)mEncoder).ProcessBlock(inBuffer, inOffset, crypted, cryptOffset + retVal);

                inOffset += blockSize;
                inCount -= blockSize;
            }
        }
        // Fewer than blockSize bytes remain here; they wait for the next call or for finish.
        System.Array.Copy(inBuffer, inOffset, mBuffer, mBufferCount, inCount);
        mBufferCount += inCount;

        return retVal;
    }

    /// <summary>
    /// Finishes processing and returns the remaining output.
    /// </summary>
    public override byte[] FinishBlock()
    {
        int bufferSize = GetOutputSize(0);
        if (bufferSize < 1)
        {
            Reset();
            return eeeu;
        }

        byte[] cryptBuffer = new byte[bufferSize];

        int count = FinishInto(cryptBuffer, 0);

        // Optimized return in case if owner buffer was larger than we needed.
        if (count < bufferSize)
            return ByteUtil.bxfu(cryptBuffer, count);

        return cryptBuffer;
    }

    public override byte[] FinishBytes(byte[] inData, int inOffset, int inLength)
    {
        if (inData == null)
            throw new ArgumentNullException(StringTable.cgza(1246043214));

        int minLength = GetOutputSize(inLength);
        if (minLength < 1)
        {
            Reset();
            return eeeu;
        }

        byte[] cryptBuffer = new byte[minLength];

        // Input is processed first, and the buffered tail is then flushed at the offset where that
        // output ended.
        int count = inLength > 0 ? ProcessBytesInto(inData, inOffset, inLength, cryptBuffer, 0) : 0;
        count += FinishInto(cryptBuffer, count);

        // Optimized return in case if owner buffer was larger than we needed.
        if (count < minLength)
            return ByteUtil.bxfu(cryptBuffer, count);

        return cryptBuffer;
    }

    /// <summary>
    /// OUT count of bytes actually copied to the buffer
    /// </summary>
    public override int FinishInto(byte[] buffer, int bufferOffset)
    {
        try
        {
            if (mBufferCount != 0)
            {
                // A partial block is processed in place and only mBufferCount bytes are copied
                // out. The finally block resets state even when a check throws.
                ArgumentChecker.efme(!mEncoder.HasNext(), StringTable.cgza(1247080595));
                ArgumentChecker.efmf(buffer, bufferOffset, mBufferCount, StringTable.cgza(1247080561));

                // Always one block
                ((IStreamDecoder)mEncoder).ProcessBlock(mBuffer, 0, mBuffer, 0);

                // Copy the used bytes only
                System.Array.Copy(mBuffer, 0, buffer, bufferOffset, mBufferCount);
            }
            return mBufferCount;
        }
        finally
        {
            Reset();
        }
    }

    /// <summary>
    /// Resets the pending buffer.
    /// </summary>
    public override void Reset()
    {
        // Clears buffered bytes so they do not linger, and advances the encoder.
        System.Array.Clear(mBuffer, 0, mBuffer.Length);
        mBufferCount = 0;
        mEncoder.Advance();
    }

    internal byte[] mBuffer;
    internal int mBufferCount;
    internal bool finalBlock;
    internal IStreamChain mEncoder;
}
