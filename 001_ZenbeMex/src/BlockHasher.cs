using System;

/// <summary>
/// Internal base for hashers that process their input in four-byte blocks.
/// </summary>
internal abstract class BlockHasher : ByteWriter3, IChainable
{
    /// <summary>
    /// Holds a partial block. Its length is the block size, four for new instances or copied from
    /// the source.
    /// </summary>
    byte[] _encodedPictureData;
    int _bufferOffset;
    long _totalSize;

    internal BlockHasher()
    {
        _encodedPictureData = new byte[4];
    }

    /// <summary>
    /// Copies the state from another instance.
    /// </summary>
    /// <param name="other"></param>
    internal BlockHasher(BlockHasher other)
    {
        // The buffer is sized from the source first so the copy lengths match.
        _encodedPictureData = new byte[other._encodedPictureData.Length];
        CopyStateFrom(other);
    }

    /// <summary>Copies the state from another instance.</summary>
    protected void CopyStateFrom(BlockHasher other)
    {
        Array.Copy(other._encodedPictureData, 0, _encodedPictureData, 0, other._encodedPictureData.Length);
        _bufferOffset = other._bufferOffset;
        _totalSize = other._totalSize;
    }

    /// <summary>Updates the state with a single byte.</summary>
    /// <param name="input">The input byte to be entered.</param>
    public void WriteByte(byte input)
    {
        // A full buffer is processed and reset at once, so the offset stays below the block length
        // between calls.
        _encodedPictureData[_bufferOffset++] = input;
        if (_bufferOffset == _encodedPictureData.Length)
        {
            ProcessBlock(_encodedPictureData, 0);
            _bufferOffset = 0;
        }

        _totalSize++;
    }

    /// <summary>Updates the state with a block of bytes.</summary>
    /// <param name="input">The byte array containing the data.</param>
    /// <param name="inOff">The offset into the byte array where the data starts.</param>
    /// <param name="length">The length of the data.</param>
    public void Write(byte[] input, int inOff, int length)
    {
        // Negative lengths are treated as zero.
        length = System.Math.Max(0, length);

        //
        // fill the current word
        //
        int i = 0;
        // Tops up a partly filled buffer first. The break makes the following whole blocks read
        // straight from the input.
        if (_bufferOffset != 0)
        {
            while (i < length)
            {
                _encodedPictureData[_bufferOffset++] = input[inOff + i++];
                if (_bufferOffset == _encodedPictureData.Length)
                {
                    ProcessBlock(_encodedPictureData, 0);
                    _bufferOffset = 0;
                    break;
                }
            }
        }

        //
        // process whole words.
        //
        int limit = length - (_encodedPictureData.Length - 1);
        // The limit is length minus three for four-byte blocks. With length 10 and i at 0, blocks
        // at 0 and 4 are processed and 2 bytes are left for the buffer.
        for (; i < limit; i += _encodedPictureData.Length)
        {
            ProcessBlock(input, inOff + i);
        }

        //
        // load in the remainder.
        //
        while (i < length)
        {
            _encodedPictureData[_bufferOffset++] = input[inOff + i++];
        }

        // Counts every byte, including those used to top up the buffer.
        _totalSize += length;
    }

    public void Pad()
    {
        // Taken before padding so pad bytes are not counted. Shifting by 3 turns bytes into bits,
        // so 5 bytes give 40.
        long bitLength = (_totalSize << 3);

        //
        // add the pad bytes.
        //
        WriteByte(128);

        // Zeros fill out the block. If the 128 byte completed a block, no zeros follow.
        while (_bufferOffset != 0)
        {
            WriteByte(0);
        }

        // Runs after padding, so the buffer is empty when the length and final block are
        // processed.
        ProcessLength(bitLength);
        ProcessFinalBlock();
    }

    public virtual void Close()
    {
        // Resets only the counters and buffer kept here, so a derived state must be reset by
        // overrides.
        _totalSize = 0;
        _bufferOffset = 0;

        for (int i = 0; i < _encodedPictureData.Length; i++)
        {
            _encodedPictureData[i] = 0;
        }
    }

    public int Remaining()
    {
        // Always 64, whatever the state.
        return 64;
    }

    /// <summary>Processes the length of the data.</summary>
    /// <param name="bitLength">The length of the data in bits.</param>
    internal abstract void ProcessLength(long bitLength);

    /// <summary>Processes a single four-byte block.</summary>
    /// <param name="block">The array holding the block.</param>
    /// <param name="offset">The offset of the block in the array.</param>
    internal abstract void ProcessBlock(byte[] block, int offset);

    /// <summary>Processes the final block.</summary>
    internal abstract void ProcessFinalBlock();

    public abstract string Text
    {
        get;
    }

    public abstract int Offset();

    public abstract int ReadBlock(byte[] output, int outOff);

    public abstract IChainable Clone();

    public abstract void CopyFrom(IChainable other);
}
