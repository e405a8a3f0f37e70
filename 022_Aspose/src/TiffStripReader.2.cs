/*
 * Reads TIFF strip data as a bit stream. The strip offset and byte-count arrays describe each
 * strip. Selecting a strip by index or by row builds a buffer reader over its bytes and resets the
 * bit state. ReadBits pulls chunks from that reader as needed, reverses their bit order for
 * Msb2Lsb fill order, and shifts bytes into the bit buffer low bits first until the requested bit
 * count is reached. GetRecovery reads the next chunk directly.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ImageOptions;

internal sealed class TiffStripReader : BitReaderBase, IRecoverySource
{
    
    /// <summary>
    /// Built from the image height, the strip count and the tile length. Indexing it by strip gives
    /// the value that the seek methods return; FindStrip maps a row back to a strip.
    /// </summary>
    private readonly StripIndex _arrCache;
    
    private readonly TiffFillOrders _fillOrder;
    
    private readonly TiffStreamReader _streamReader;
    
    private readonly uint[] _offsets;
    
    private readonly uint[] _byteCounts;
    
    private TiffBufferReader _currentReader;
    
    private int _currentIndex;
    
    /// <summary>
    /// The current chunk from the buffer reader, with _currentLength as its valid byte count.
    /// </summary>
    private byte[] _currentData;
    
    private int _currentLength;
    internal TiffStripReader(TiffStreamReader reader, TiffOptions options, int height, int tileLength)
        : 
            this(reader, options, height, options.GetUInt32Array(TiffTags.StripOffsets), options.GetUInt32Array(TiffTags.StripByteCounts), tileLength)
    {
    }
    
    internal TiffStripReader(TiffStreamReader reader, TiffOptions options, int height, uint[] offsets, uint[] byteCounts, int tileLength)
    {
        _streamReader = reader;
        _fillOrder = options.FillOrder;
        _offsets = offsets;
        _byteCounts = byteCounts;
        _arrCache = new StripIndex(height, _offsets.Length, tileLength);
    }

    public int GetCurrentStrip()
    {
        return _currentIndex;
    }

    public int GetCurrentStripOffset()
    {
        return GetNextStripOffset(_arrCache[_currentIndex]);
    }
    
    public int GetNextStripOffset(int offset)
    {
        // A non-positive offset is treated as strip 0.
        int heightArray = 0;
        if (offset > 0)
        {
            heightArray = _arrCache.FindStrip(offset);
        }
        heightArray++;
        // At the last strip the index is pulled back, so that strip's own value is returned. For
        // example, if FindStrip gives 2 for the last of three strips, index 3 becomes 2 again.
        if (heightArray >= _arrCache.GetCount())
        {
            heightArray--;
        }
        return _arrCache[heightArray];
    }
    
    public int SeekStripOffset(int y)
    {
        if (y > 0)
        {
            _currentIndex = _arrCache.FindStrip(y);
        }
        else
        {
            _currentIndex = 0;
        }
        // Rebuilding the reader makes the next ReadBits start at the selected strip's bytes.
        warmUp();
        return _arrCache[_currentIndex];
    }
    
    public int SetStrip(int offset)
    {
        // Out-of-range indices throw, with a message naming the index and the largest valid one.
        if ((offset >= 0) && (offset < _offsets.Length))
        {
            _currentIndex = offset;
            warmUp();
            return _arrCache[_currentIndex];
        }
        throw new TiffImageException(StringTable.DecodeString(2109697854) 
                    + offset 
                    + StringTable.DecodeString(2109697882) 
                    + (_offsets.Length - 1));
    }
    
    public RecoveryInfo ReadBits(int maxPosition, bool shouldReturnLowerBits)
    {
        int bits = 0;
        DecodeStatus status = DecodeStatus.Ok;
        DataRecoveryMode mode = DataRecoveryMode.None;
        string error = null;
        bool success = true;
        // Whole bytes are added until the buffer holds at least maxPosition bits. Bits are not
        // removed from the buffer here.
        while (bitCount < maxPosition)
        {
            RecoveryEntry readResult;
            // When the current chunk is used up, the next one is fetched first.
            if (byteCount >= _currentLength)
            {
                readResult = _currentReader.Read();
                status = readResult.Source;
                mode = readResult.Mode;
                if (readResult.Source != DecodeStatus.Ok)
                {
                    // At end of data with bits still buffered, the buffered bits are returned with
                    // an Ok status and bitCount is set to the requested count. Because success
                    // stays false, these bits are not masked, and the reader's label is still
                    // returned. Other failures return 0 bits.
                    if (readResult.Source == DecodeStatus.EndOfData && bitCount != 0)
                    {
                        bitCount = maxPosition;
                        bits = (int)bitBuffer;
                        status = DecodeStatus.Ok;
                    }
                    error = readResult.Label;
                    success = false;
                    break;
                }
                _currentData = readResult.Data;
                _currentLength = readResult.Count;
                byteCount = 0;
                // The reversal lets the loop below take each byte's low bits first.
                if (_fillOrder == TiffFillOrders.Msb2Lsb)
                {
                    LoadSource.ReverseBits(_currentData, 0, _currentLength);
                }
            }
            TiffStripReader tmp = this;
            
            uint tmp2 = tmp.bitBuffer;
            byte[] arr = _currentData;
            int off;
            byteCount = (off = byteCount) + 1;
            // Each new byte goes above the bits already buffered; for example, with 3 bits
            // pending, the byte is shifted left by 3.
            tmp.bitBuffer = (tmp2 | ((uint)(arr[off]) << bitCount));
            bitCount += 8;
        }
        if (success)
        {
            bits = ((int)(bitBuffer));
            if (shouldReturnLowerBits)
            {
                // For example, maxPosition 12 keeps only the low 12 bits.
                bits &= ((1 << maxPosition) - 1);
            }
        }
        return new RecoveryInfo()
        {
            Label = error,
            Count = bits,
            Handler = status,
            Mode = mode,
        };
    }
    
    public RecoveryEntry GetRecovery()
    {
        RecoveryEntry res = _currentReader.Read();
        if (res.Source == DecodeStatus.Ok)
        {
            _currentData = res.Data;
            _currentLength = res.Count;
            if (_fillOrder == TiffFillOrders.Lsb2Msb)
            {
                LoadSource.ReverseBits(res.Data, 0, res.Count);
            }
        }
        else
        {
            // Clearing the chunk makes the next ReadBits fetch a new one.
            _currentData = null;
            _currentLength = 0;
        }
        return res;
    }

    private void warmUp()
    {
        uint offset = _offsets[_currentIndex];
        uint length = _byteCounts[_currentIndex];
        // The reader covers exactly this strip's byte range.
        _currentReader = new TiffBufferReader(_streamReader, offset, length);
        ResetState();
        _currentData = null;
        // A zero length makes the next ReadBits fetch a chunk before it uses any byte.
        _currentLength = 0;
    }
}
