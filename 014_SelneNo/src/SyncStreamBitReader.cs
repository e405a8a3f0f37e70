/*
 * Reads variable-width codes, least significant bit first, from a stream of length-prefixed data
 * blocks. ReadCode fills a bit accumulator from the current block and calls ReadNextBlock whenever
 * the block runs out. A zero-length block ends the data and yields EoiCode. Each block read seeks
 * to this reader's saved position under the stream's SyncRoot and records the position afterwards.
 * Other users moving the stream between reads therefore do not shift this reader's place.
 */
using System;
using SelneNo;

internal class SyncStreamBitReader : BitDecoderBase
{
    private int _reservedBytes;
    private StreamContainer _stream;
    private int _blockEnd;
    private long _streamPosition;

    protected SyncStreamBitReader(StreamContainer stream, int codeSize, BitOrder bitOrder, int reservedBytes)
        : base(codeSize, bitOrder)
    {
        if (stream == null)
            throw new ArgumentNullException(ResourceStrings.wgn(37571176));

        lock (stream.SyncRoot)
        {
            _stream = stream;
            _streamPosition = _stream.Position;
        }

        _reservedBytes = reservedBytes;
        // Block sizes come from one byte, so 255 payload bytes plus the reserved prefix always
        // fit. Starting both positions at _reservedBytes makes the first ReadCode fetch a block.
        _buffer = new byte[255 + _reservedBytes];
        _blockEnd = _reservedBytes;
        _bufferPosition = _reservedBytes;
    }

    protected byte[] GetBuffer()
    {
        return _buffer;
    }

    protected void SetBuffer(byte[] buffer)
    {
        _buffer = buffer;
    }

    protected StreamContainer GetStream()
    {
        return _stream;
    }

    protected override DecodeResult ReadCode()
    {
        DecodeResult result = default(DecodeResult);
        result.Success = true;
        int code = EoiCode;
        while (_bitCount < GetCodeSize())
        {
            if (_bufferPosition < _blockEnd)
            {
                // With a 9-bit code and an empty accumulator, two bytes (16 bits) are loaded. Nine
                // bits are returned and seven stay for the next call.
                _bitBuffer |= _buffer[_bufferPosition++] << _bitCount;
                _bitCount += 8;
                continue;
            }

            DecodeResult block = ReadNextBlock();
            if (!block.Success)
                return block;

            _blockEnd = block.Value;
            if (_blockEnd <= 0)
                break;

            _blockEnd += _reservedBytes;
            _bufferPosition = _reservedBytes;
        }

        if (_blockEnd > 0)
        {
            code = _bitBuffer & GetCodeMask();
            _bitBuffer >>= GetCodeSize();
            _bitCount -= GetCodeSize();
        }

        result.Value = code;
        return result;
    }

    protected virtual DecodeResult ReadNextBlock()
    {
        DecodeResult result = default(DecodeResult);
        result.Success = false;
        lock (_stream.SyncRoot)
        {
            try
            {
                _stream.Position = _streamPosition;
                if (_stream.Read(_buffer, 0, 1) != 1)
                {
                    result.ErrorMessage = ResourceStrings.wgn(37571101);
                    return result;
                }

                // The size byte lands at index 0 and the payload from index 1 on. ReadCode
                // consumes the payload from _reservedBytes up to size plus _reservedBytes.
                int blockSize = _buffer[0];
                if (_stream.Read(_buffer, 1, blockSize) == blockSize)
                {
                    result.Success = true;
                    result.Value = blockSize;
                    return result;
                }

                result.ErrorMessage = ResourceStrings.wgn(37571101);
            }
            finally
            {
                _streamPosition = _stream.Position;
            }
        }

        return result;
    }
}
