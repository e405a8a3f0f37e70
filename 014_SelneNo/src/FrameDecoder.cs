/// <summary>
/// Reads data through an LzDictionaryCoder, either in one call or, when encrypted, block by block:
/// Decrypt draws block indices from an IndexSequence, passes a reused scratch block to the coder,
/// and copies the block into the buffer at that index whenever the returned status is set. The
/// first unset status is returned at once; otherwise the result reports count.
/// </summary>
internal sealed class FrameDecoder
{
    private readonly LzDictionaryCoder _srcInflater;
    private readonly int _blockLength;
    private readonly int _partSize;
    private readonly bool _isEncrypted;

    public FrameDecoder(LzDictionaryCoder source, int blockLength, int partSize, bool isEncrypted)
    {
        _srcInflater = source;
        _blockLength = blockLength;
        _partSize = partSize;
        _isEncrypted = isEncrypted;
    }

    public Flags3 Read(byte[] buffer, int count)
    {
        if (!_isEncrypted)
        {
            return _srcInflater.CreateBitReader(buffer, count);
        }

        return Decrypt(buffer, count);
    }

    private Flags3 Decrypt(byte[] buffer, int count)
    {
        var sequence = new IndexSequence(_partSize);
        var block = new byte[_blockLength];
        // Only whole blocks are counted: count 1000 with block length 256 gives 3, and bytes past
        // them are not processed by this loop.
        int remaining = count / _blockLength;
        while (remaining > 0)
        {
            int index = sequence.NextIndex();
            // An index whose block would run past the buffer still costs a coder call but does not
            // reduce remaining, so drawing continues until enough fitting blocks succeed or a
            // status fails.
            bool fits = (index * _blockLength) + _blockLength <= buffer.Length;
            Flags3 status = fits ? TestBlockIntegrity(index, block, buffer) : GetDataIntegrity(block);
            if (!status.IsSet)
            {
                return status;
            }

            if (fits)
            {
                remaining--;
            }
        }

        return new Flags3 { IsSet = true, Level = count };
    }

    private Flags3 TestBlockIntegrity(int index, byte[] block, byte[] buffer)
    {
        Flags3 status = GetDataIntegrity(block);
        if (status.IsSet)
        {
            for (int i = 0; i < _blockLength; i++)
            {
                buffer[(index * _blockLength) + i] = block[i];
            }
        }

        return status;
    }

    private Flags3 GetDataIntegrity(byte[] block)
    {
        return _srcInflater.CreateBitReader(block, block.Length);
    }
}
