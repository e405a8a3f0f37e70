internal sealed class InterlacedScanlineDecoder : InterlacedImage
{
    private readonly LzDecoderBase _bitByBitReader;
    private readonly int _defilteredLength;
    private readonly int _lineLength;
    private readonly bool _isInterlaced;

    public InterlacedScanlineDecoder(LzDecoderBase bitByBitReader, int lineLength, int dataLength, bool isInterlaced)
    {
        // The pairing is crossed: lineLength becomes the per-row byte count, and dataLength goes
        // to InterlaceIterator.
        this._bitByBitReader = bitByBitReader;
        this._defilteredLength = lineLength;
        this._lineLength = dataLength;
        this._isInterlaced = isInterlaced;
    }

    public bool IsInterlaced
    {
        get
        {
            return this._isInterlaced;
        }
    }

    public ResultInfo Decode(byte[] decodedBytes, int length)
    {
        if (!this.IsInterlaced)
        {
            // Without interlacing, the whole buffer is decoded in one call.
            return this._bitByBitReader.CreateDictionary(decodedBytes, length);
        }

        return this.FilterInterlacedBytes(decodedBytes, length);
    }

    private ResultInfo FilterInterlacedBytes(byte[] decodedBytes, int length)
    {
        var interlaceProcessor = new InterlaceIterator(this._lineLength);
        var passLine = new byte[this._defilteredLength];
        // Any remainder below a full row is ignored. For example, rows of 10 and length 35 give 3
        // rows.
        var count = length / this._defilteredLength;
        while (count > 0)
        {
            var currentLineIndex = interlaceProcessor.NextIndex();
            // A row index that does not fit in decodedBytes is still decoded, keeping the reader
            // in step, but it is discarded.
            var condition = (currentLineIndex * this._defilteredLength) + this._defilteredLength <= decodedBytes.Length;
            var result = condition
                ? this.CopyInterlacedLine(currentLineIndex, passLine, decodedBytes)
                : this.DecodeLine(passLine);
            if (!result.IsValid)
            {
                return result;
            }

            // Only rows that landed in the buffer count, so the loop ends after count stored rows
            // or on the first invalid result.
            if (condition)
            {
                count--;
            }
        }

        // On success Code reports the requested length, not the number of bytes written.
        return new ResultInfo
        {
            IsValid = true,
            Code = length
        };
    }

    private ResultInfo CopyInterlacedLine(int index, byte[] lineBytes, byte[] decodedBytes)
    {
        var result = this.DecodeLine(lineBytes);
        if (result.IsValid)
        {
            for (int i = 0; i < this._defilteredLength; i++)
            {
                decodedBytes[(index * this._defilteredLength) + i] = lineBytes[i];
            }
        }

        return result;
    }

    private ResultInfo DecodeLine(byte[] lineBytes)
    {
        return this._bitByBitReader.CreateDictionary(lineBytes, lineBytes.Length);
    }
}
