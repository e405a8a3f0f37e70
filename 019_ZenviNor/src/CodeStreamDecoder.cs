/*
 * Reads fixed-width codes, most significant bit first, from a chain of byte chunks supplied by the
 * data source, and fetches a new chunk whenever the current one runs out. A chunk whose Kind is
 * non-zero ends the stream: the returned symbol is then disabled and carries that chunk's Tag.
 */
using ZenviNor;

///<inheritdoc/>
internal sealed class CodeStreamDecoder : LzwDecoderBase
{
    private IDataSourceHolder source;
    private byte[] buffer;
    private int bufferLen;
    private int bitBuffer;
    private int bitCount;
    private int bufferPos;

    ///<inheritdoc/>
    public CodeStreamDecoder(IDataSourceHolder dis, int buffersize)
      : base(buffersize, BitOrder.MsbFirst)
    {
        this.bitCount = 8;
        if (dis == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923699740));
        }
        this.source = dis;
    }

    ///<inheritdoc/>
    protected override int ComputeMaxCode(int value)
    {
        return value - 1;
    }

    ///<inheritdoc/>
    protected override LayerEntry4 ReadSymbol()
    {
        // bitCount is eight minus the unread bits left in the low byte of bitBuffer. With 9-bit
        // codes, 8+9=17; shifting in two bytes brings it to 1, and 7 bits stay for the next call.
        this.bitCount += this.GetCodeBits();
        LayerEntry4 result = default(LayerEntry4);
        result.Enabled = true;
        while (this.bitCount > 8)
        {
            if (this.bufferPos < this.bufferLen)
            {
                this.bitBuffer = (this.bitBuffer << 8) | this.buffer[this.bufferPos++];
                this.bitCount -= 8;
                continue;
            }

            ChunkInfo fileData = this.source.GetSource();
            if (fileData.Kind != 0)
            {
                result.Enabled = false;
                result.Name = fileData.Tag;
                break;
            }

            this.buffer = fileData.Payload;
            this.bufferLen = fileData.PayloadLength;
            this.bufferPos = 0;
        }

        // The mask keeps only the code width, so bits shifted in earlier drop out.
        result.Index = (this.bitBuffer >> (8 - this.bitCount)) & this.GetCodeMask();
        return result;
    }
}
