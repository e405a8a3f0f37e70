/// <summary>
/// Decodes data through an LzwDecoder. When not shuffled this is a single call. When shuffled,
/// decoding goes block by block, and each block is written into data at a position taken from a
/// KeyStream seeded at construction.
/// </summary>
internal sealed class ShuffledBlockReader
{
    #region Fields

    private readonly LzwDecoder decoder;

    private readonly int blockSize;

    private readonly int seed;

    private readonly bool isShuffled;

    #endregion

    #region Constructors

    public ShuffledBlockReader(LzwDecoder decoder, int blockSize, int seed, bool isShuffled)
    {
        this.decoder = decoder;
        this.blockSize = blockSize;
        this.seed = seed;
        this.isShuffled = isShuffled;
    }

    #endregion

    #region Methods

    public TaggedValue ReadBlocks(System.Collections.Generic.IList<byte> data, int length)
    {
        if (!isShuffled)
        {
            return decoder.Decode(data, length);
        }

        return ReadShuffledBlocks(data, length);
    }

    private TaggedValue ReadShuffledBlocks(System.Collections.Generic.IList<byte> data, int length)
    {
        System.Int32 remaining, blockIndex;
        byte[] block;
        
        System.Boolean fits;
        KeyStream keyStream = new KeyStream(seed);
        block = new byte[blockSize];
        // Integer division: length 10 with block size 4 asks for 2 blocks, and the last 2 bytes
        // are never placed.
        remaining = length / blockSize;
        while (remaining > 0)
        {
            blockIndex = keyStream.Next();
            // A block that would run past data.Count is still decoded, which uses decoder input,
            // but its bytes are dropped and it does not count toward remaining.
            fits = blockIndex * blockSize + blockSize <= data.Count;
            TaggedValue result = fits ? DecodeBlockAt(blockIndex, block, data) : DecodeBlock(block);
            // The first invalid result stops the loop and is returned as is; by then data may
            // already hold earlier blocks.
            if (!result.IsValid)
            {
                return result;
            }

            if (fits)
            {
                remaining--;
            }
        }

        return new TaggedValue() { IsValid = true, Id = length };
    }

    private TaggedValue DecodeBlockAt(int blockIndex, byte[] block, System.Collections.Generic.IList<byte> data)
    {
        TaggedValue result = DecodeBlock(block);
        if (result.IsValid)
        {
            for (int index = 0; index < blockSize; index++)
            {
                data[blockIndex * blockSize + index] = block[index];
            }
        }

        return result;
    }

    private TaggedValue DecodeBlock(byte[] block)
    {
        return decoder.Decode(block, block.Length);
    }

    #endregion
}
