/*
 * Unpacks a row-major stream of bit-packed pixels that arrives in chunks and hands whole pixels to
 * a scan line through WritePixels, limited to a cropping area when one is set. Position is kept as
 * one absolute bit offset, _xmax, over rows whose stride is rounded up to whole bytes. WriteBytes
 * first skips the bytes counted in _activeLineByteCount, then completes any pixel split across
 * chunks, then calls RenderData. RenderData walks the rows, jumps over hidden bits with
 * SkipToVisibleArea and passes hidden pixels of crop rows to CopyPixels. Leftover bits are kept
 * for the next WriteBytes, or for FlushPending when the scan line filled up.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;

internal abstract class BitPackedPixelWriter : ScanlineReader
{
    private readonly int _bitsPerPixel;
    private readonly int _width;
    private readonly int _height;
    /// <summary>
    /// Row stride in bits, rowBits rounded up to a multiple of 8; with width 10 at 1 bit per pixel
    /// it is 16.
    /// </summary>
    private readonly long _rawPixelStreamMaxPosition;
    /// <summary>
    /// Padding bits at the end of each row, (8 - rowBits % 8) % 8: 6 for the 10-pixel 1-bit
    /// example, 0 when rows end on a byte boundary.
    /// </summary>
    private readonly long _rawStreamCapacityCoefficient;
    /// <summary>
    /// Bytes of an unfinished pixel copied from an earlier chunk, or the caller's own array when
    /// whole pixels remain; null when nothing is buffered.
    /// </summary>
    private byte[] _lastIncompleteLine;
    /// <summary>
    /// In the copied case this is the buffer's length; when the caller's array is kept, it is the
    /// end index into that array.
    /// </summary>
    private int _activeLineLength;
    private int _activeLineOffset;
    private int _activeLineBitOffset;
    /// <summary>
    /// Bits still available in the buffered data, counted from _activeLineOffset and
    /// _activeLineBitOffset.
    /// </summary>
    private long _xmax2;
    /// <summary>
    /// Whole bytes still to skip at the start of the next WriteBytes calls; the constructor sets it
    /// to cover all rows above the cropping area.
    /// </summary>
    private int _activeLineByteCount;
    /// <summary>
    /// Absolute bit position of the next pixel inside the cropping area, or height times stride
    /// when no visible pixel follows; maintained by SkipToVisibleArea.
    /// </summary>
    private long _nextVisiblePosition;
    private Rectangle _croppingArea;
    private int _bytesProcessed;
    /// <summary>
    /// Absolute bit position of the next unread pixel, line * stride + x * bitsPerPixel.
    /// </summary>
    private long _xmax;
    private int _cursor;
    private uint _fillValue;

    protected abstract void WritePixels(object scanLine, ref int index, byte[] data, int offset, int bitOffset, int count);

    /// <summary>
    /// Initializes a new instance of the <see cref="BitPackedPixelWriter"/> class.
    /// </summary>
    /// <param name="bitsPerPixel">The bits per pixel.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="croppingArea">The cropping area.</param>
    protected BitPackedPixelWriter(int bitsPerPixel, int width, int height, Rectangle croppingArea)
    {
        _width = width;
        _height = height;
        long rowBits = (long)_width * bitsPerPixel;
        _rawStreamCapacityCoefficient = (8L - rowBits % 8L) % 8L;
        _rawPixelStreamMaxPosition = (rowBits + 7L) / 8L * 8L;
        _bitsPerPixel = bitsPerPixel;
        _croppingArea = croppingArea;
        // Skips the whole rows above the crop: Top 2 with a 16-bit stride gives 4 bytes.
        _activeLineByteCount = (int)(_croppingArea.Top * _rawPixelStreamMaxPosition / 8L);
    }

    #region Public Methods

    public Point GetPosition()
    {
        int lineNumber = (int)(_xmax / _rawPixelStreamMaxPosition);
        return new Point((int)(_xmax % _rawPixelStreamMaxPosition / _bitsPerPixel), lineNumber);
    }

    public int GetBytesProcessed()
    {
        return _bytesProcessed;
    }

    protected int GetBitsPerPixel()
    {
        return _bitsPerPixel;
    }

    /// <summary>
    /// Gets a value indicating whether data from the last call is still buffered.
    /// </summary>
    public bool HasPendingData()
    {
        return _lastIncompleteLine != null;
    }

    public int GetCursor()
    {
        return _cursor;
    }

    public void SetCursor(int value)
    {
        _cursor = value;
    }

    public uint GetFillValue()
    {
        return _fillValue;
    }

    public void SetFillValue(uint value)
    {
        _fillValue = value;
    }

    /// <summary>
    /// Renders the buffered data.
    /// </summary>
    /// <param name="scanLine">The scan line.</param>
    /// <param name="scanLineLength">Length of the scan line.</param>
    /// <param name="index">The index.</param>
    public void FlushPending(object scanLine, int scanLineLength, ref int index)
    {
        // Renders only when the buffer holds at least one whole pixel; a lone partial pixel stays
        // buffered for WriteBytes to complete.
        if ((_lastIncompleteLine != null) && (_xmax2 >= _bitsPerPixel))
        {
            RenderData(scanLine, scanLineLength, ref index, _lastIncompleteLine, _activeLineOffset, _activeLineLength);
        }
    }

    public void SeekPixel(int xPosition, int yPosition)
    {
        // Points directly at a pixel and cancels any pending byte skip, so the next data is read
        // as that pixel.
        _xmax = yPosition * _rawPixelStreamMaxPosition + (long)xPosition * _bitsPerPixel;
        _activeLineByteCount = 0;
    }

    public void SeekRow(int yPosition)
    {
        _xmax = yPosition * _rawPixelStreamMaxPosition;
        // Counts the bytes from this row up to the crop top; a row at or below Top gives zero or
        // less, which WriteBytes treats as nothing to skip.
        _activeLineByteCount = (int)(((long)_croppingArea.Top - yPosition) * _rawPixelStreamMaxPosition / 8L);
    }

    /// <summary>
    /// Pushes the next data bytes to the writer.
    /// </summary>
    /// <param name="src">The source byte array.</param>
    /// <param name="srcLen">The source array length.</param>
    /// <param name="scanLine">The scan line.</param>
    /// <param name="scanLineLength">Length of the scan line.</param>
    /// <param name="index">The index.</param>
    public void WriteBytes(byte[] src, int srcLen, object scanLine, int scanLineLength, ref int index)
    {
        if (scanLine == null)
        {
            throw new ArgumentNullException(nameof(scanLine));
        }

        if ((scanLineLength - index) <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(scanLineLength), "no space to write next data");
        }

        if (srcLen < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(srcLen), "Invalid count of available data");
        }

        // Index into src of the first byte not yet consumed by the skip or buffer steps;
        // RenderData starts reading there.
        int bytesAvailableToRead = 0;

        //< Skip bytes at first
        if (_activeLineByteCount > 0)
        {
            int byteNumberAdvance = Math.Min(srcLen, _activeLineByteCount);
            bytesAvailableToRead += byteNumberAdvance;//skip bytes
            _xmax += byteNumberAdvance * 8;

            _activeLineByteCount -= byteNumberAdvance;//reduce bytes count left to skip
        }
        else if (_lastIncompleteLine != null)//< read remaining buffered bytes
        {
            // Only a partial pixel may be buffered at this point; whole buffered pixels must be
            // drained with FlushPending before more data arrives, or the else branch throws.
            if (_xmax2 < _bitsPerPixel)
            {
                // Bytes still needed to finish the pixel: 24 bits per pixel with 8 bits buffered
                // gives (16 + 7) / 8 = 2.
                long remainingBytes = (_bitsPerPixel - _xmax2 + 7L) / 8L; // Number of bytes needed to complete the incomplete data.

                //< calculate byte to read
                long lineBytesCount = Math.Min((long)srcLen - bytesAvailableToRead, remainingBytes);

                //< resize current incomplete line data array to accept new incoming data
                long newLineLength = _activeLineLength + lineBytesCount;
                // A new array holds the old buffered bytes followed by the new ones; if the chunk
                // is too short, the pixel stays incomplete until the next call.
                var newLine = new byte[newLineLength];

                int k = 0;
                for (; k < _activeLineLength; k++)
                {
                    newLine[k] = _lastIncompleteLine[k];
                }

                for (; k < newLineLength; k++)
                {
                    newLine[k] = src[bytesAvailableToRead++];
                    _activeLineLength++;
                }

                _lastIncompleteLine = newLine;
                _xmax2 += lineBytesCount * 8L;
                if (lineBytesCount == remainingBytes)//last pixel bit has arrived
                {
                    int lineNumber = (int)(_xmax / _rawPixelStreamMaxPosition);
                    int xmin = (int)(_xmax % _rawPixelStreamMaxPosition / _bitsPerPixel);
                    // Counts the whole pixels now buffered, limited by the row end or the crop's
                    // right edge.
                    int pixelCount = (int)(_xmax2 / _bitsPerPixel);
                    if (_croppingArea.IsEmpty)
                    {
                        pixelCount = Math.Min(_width - xmin, pixelCount);
                    }
                    else
                    {
                        pixelCount = Math.Min(_croppingArea.Right - xmin, pixelCount);
                    }

                    if (xmin == 0)
                    {
                        BeginRow();
                    }

                    // Pixels left of the crop go to CopyPixels instead of the scan line, and only
                    // _xmax moves.
                    if (xmin < _croppingArea.Left)
                    {
                        int skippedPixels = Math.Min(_croppingArea.Left - xmin, pixelCount);
                        CopyPixels(newLine, _activeLineOffset, _activeLineBitOffset, skippedPixels);
                        _xmax += (long)skippedPixels * _bitsPerPixel;
                    }
                    else
                    {
                        pixelCount = Math.Min(pixelCount, scanLineLength - index);
                        WritePixels(scanLine, ref index, newLine, _activeLineOffset, _activeLineBitOffset, pixelCount);
                        xmin += pixelCount;
                        // At the row end the position jumps to the next row start, which also
                        // skips the row's padding bits.
                        if (xmin == _width)
                        {
                            lineNumber++;
                            _xmax = lineNumber * _rawPixelStreamMaxPosition;
                        }
                        else
                        {
                            _xmax += (long)pixelCount * _bitsPerPixel;
                        }
                    }

                    // If the pixel ended mid-byte, the last copied source byte still holds unread
                    // bits, so it is handed back to RenderData, which starts at bit _xmax % 8.
                    if (_xmax % 8L > 0L)
                    {
                        bytesAvailableToRead--;
                    }

                    Reset();
                }
            }
            else
            {
                throw new FrameworkException("System error: _xmax2 == _rawStreamCapacityCoefficient");
            }
        }

        //< now read current raw byte stream
        if (bytesAvailableToRead < srcLen)
        {
            RenderData(scanLine, scanLineLength, ref index, src, bytesAvailableToRead, srcLen);
        }

        _bytesProcessed += srcLen;
    }

    #endregion

    protected virtual void BeginRow()
    {
    }

    protected virtual void CopyPixels(byte[] data, int offset, int bitOffset, int count)
    {
    }

    #region Private Methods

    /// <summary>
    /// Renders the available pixels and buffers the remaining bits.
    /// </summary>
    /// <param name="scanLine">scan line reference.</param>
    /// <param name="scanLineLength">Length of the scan line.</param>
    /// <param name="index">The index.</param>
    /// <param name="data">Byte array container.</param>
    /// <param name="offsetByte">Byte array offset.</param>
    /// <param name="endByte">End of the available data.</param>
    private void RenderData(object scanLine, int scanLineLength, ref int index, byte[] data, int offsetByte, int endByte)
    {
        int bitOffset;
        int pixelCount;
        int bitsPerPixel = GetBitsPerPixel();
        long availableBits;
        int lineNumber = (int)(_xmax / _rawPixelStreamMaxPosition);
        int xmin = (int)(_xmax % _rawPixelStreamMaxPosition / bitsPerPixel);
        // Data arriving once the position is past the last row or column is ignored, with no state
        // change.
        if (lineNumber < _height && xmin < _width)
        {
            bitOffset = (int)(_xmax % 8L);
            availableBits = ((long)endByte - offsetByte) * 8L - bitOffset;
            // Stops when less than a pixel remains, the scan line is full or the last row is done;
            // what is left goes to BufferRemainder.
            while (availableBits >= bitsPerPixel && index < scanLineLength && lineNumber < _height)
            {
                pixelCount = 0;
                if (_croppingArea.IsEmpty)
                {
                    pixelCount = Math.Min(_width - xmin, (int)(availableBits / bitsPerPixel));
                }
                else
                {
                    // With a crop, hidden bits are jumped first; pixels are written only once the
                    // position equals the next visible one, otherwise pixelCount stays 0 and the
                    // loop measures again.
                    SkipToVisibleArea(data, ref offsetByte, availableBits, ref xmin, ref lineNumber);
                    if (_xmax == _nextVisiblePosition)
                    {
                        bitOffset = (int)(_xmax % 8L);
                        pixelCount = GetVisiblePixelCount(offsetByte, endByte, bitOffset, xmin);
                    }
                }

                pixelCount = Math.Min(pixelCount, scanLineLength - index);
                if (pixelCount > 0)
                {
                    if (xmin == 0)
                    {
                        BeginRow();
                    }

                    WritePixels(scanLine, ref index, data, offsetByte, bitOffset, pixelCount);
                    // Whole bytes passed, counting the starting bit offset: 3 pixels of 4 bits
                    // starting at bit 4 give (12 + 4) / 8 = 2.
                    int consumedBytes = (int)(((long)pixelCount * bitsPerPixel + bitOffset) / 8L);
                    offsetByte += consumedBytes;
                    xmin += pixelCount;
                    _xmax += (long)pixelCount * bitsPerPixel;
                    if (xmin == _width)
                    {
                        xmin = 0;
                        lineNumber++;
                        // Padding sits in the partly used last byte: width 10 at 1 bit uses 2 bits
                        // of the second byte, so offsetByte moves past that byte and _xmax gains
                        // 6, landing on 16.
                        if (_rawStreamCapacityCoefficient > 0L)
                        {
                            offsetByte++;
                            _xmax += _rawStreamCapacityCoefficient;
                        }
                    }
                }

                bitOffset = (int)(_xmax % 8L);
                availableBits = ((long)endByte - offsetByte) * 8L - bitOffset;
            }

            if (lineNumber < _height)
            {
                BufferRemainder(data, offsetByte, endByte, bitOffset, availableBits, xmin, lineNumber);
            }
            else
            {
                Reset();
            }
        }
    }

    /// <summary>
    /// Advances _xmax and offsetByte over bits outside the crop, never past _nextVisiblePosition or
    /// the whole pixels in data, and updates xmin and lineNumber to match.
    /// </summary>
    private void SkipToVisibleArea(byte[] data, ref int offsetByte, long availableBits, ref int xmin, ref int lineNumber)
    {
        if (_croppingArea.Contains(xmin, lineNumber))
        {
            _nextVisiblePosition = _xmax;
            return;
        }

        // A new target is chosen only after the previous one is reached: crop top-left when above
        // the crop, crop left on this row when left of it, next row's crop left when right of it,
        // and the image end when below the crop or right of its last row.
        if (_xmax >= _nextVisiblePosition)
        {
            if (lineNumber < _croppingArea.Top)
            {
                _nextVisiblePosition = _croppingArea.Top * _rawPixelStreamMaxPosition + _croppingArea.Left * _bitsPerPixel;
            }
            else if (lineNumber >= _croppingArea.Bottom)
            {
                _nextVisiblePosition = _height * _rawPixelStreamMaxPosition;
            }
            else if (xmin < _croppingArea.Left)
            {
                _nextVisiblePosition = lineNumber * _rawPixelStreamMaxPosition + _croppingArea.Left * _bitsPerPixel;
            }
            else if (lineNumber + 1 == _croppingArea.Bottom)
            {
                _nextVisiblePosition = _height * _rawPixelStreamMaxPosition;
            }
            else
            {
                _nextVisiblePosition = (lineNumber + 1) * _rawPixelStreamMaxPosition + _croppingArea.Left * _bitsPerPixel;
            }
        }

        // Moves by whole rows first, then to the row end if the rest crosses it (covering
        // padding), then by whole pixels, never passing the target.
        long position = Math.Min(_xmax + availableBits / _rawPixelStreamMaxPosition * _rawPixelStreamMaxPosition, _nextVisiblePosition);
        availableBits -= position - _xmax;
        if (position % _rawPixelStreamMaxPosition + availableBits >= _rawPixelStreamMaxPosition)
        {
            long remainingRowBits = _rawPixelStreamMaxPosition - position % _rawPixelStreamMaxPosition;
            long rowEnd = Math.Min(position + remainingRowBits, _nextVisiblePosition);
            availableBits -= rowEnd - position;
            position = rowEnd;
        }

        position = Math.Min(position + availableBits / _bitsPerPixel * _bitsPerPixel, _nextVisiblePosition);
        int newLineNumber = (int)(position / _rawPixelStreamMaxPosition);
        int newXmin = (int)(position % _rawPixelStreamMaxPosition / _bitsPerPixel);
        int skippedBytes = (int)(position / 8L - _xmax / 8L);
        offsetByte = offsetByte + skippedBytes;
        if (newLineNumber >= _croppingArea.Top && newLineNumber < _croppingArea.Bottom && newXmin < _croppingArea.Right && newXmin > 0)
        {
            if (lineNumber < newLineNumber)
            {
                int rowBytes = (int)((position - newLineNumber * _rawPixelStreamMaxPosition) / 8L);
                BeginRow();
                CopyPixels(data, offsetByte - rowBytes, 0, newXmin);
            }
            else
            {
                if (xmin == 0)
                {
                    BeginRow();
                }

                CopyPixels(data, offsetByte - skippedBytes, (int)(_xmax % 8L), newXmin - xmin);
            }
        }

        xmin = newXmin;
        lineNumber = newLineNumber;
        _xmax = position;
    }

    /// <summary>
    /// Whole pixels left in data from the given bit, limited to the columns before the crop's right
    /// edge.
    /// </summary>
    private int GetVisiblePixelCount(long offsetByte, long endByte, long bitOffset, int xmin)
    {
        int availablePixels = (int)(((endByte - offsetByte) * 8L - bitOffset) / _bitsPerPixel);
        int visiblePixels = _croppingArea.Right - xmin;
        return Math.Min(availablePixels, visiblePixels);
    }

    private void BufferRemainder(byte[] data, int offsetByte, int endByte, int bitOffset, long availableBits, int xmin, int lineNumber)
    {
        //< if all bytes were consumed - just reset internal state
        if (endByte == offsetByte)
        {
            Reset();
            return;
        }

        // A partial pixel is copied, because the next chunk arrives in another array, but only
        // while it may still be visible: no crop, inside it, or in a crop row left of its right
        // edge.
        if (availableBits < _bitsPerPixel)
        {
            if (_croppingArea.IsEmpty || _croppingArea.Contains(xmin, lineNumber) || lineNumber >= _croppingArea.Top && lineNumber < _croppingArea.Bottom && xmin < _croppingArea.Right)
            {
                //< Buffer a copy of the bits of the incomplete pixel.
                _activeLineLength = (int)((long)endByte - offsetByte);
                _lastIncompleteLine = new byte[_activeLineLength];
                for (int k = 0; k < _activeLineLength; k++)
                {
                    _lastIncompleteLine[k] = data[offsetByte++];
                }

                _activeLineOffset = 0;
                _activeLineBitOffset = bitOffset;
                _xmax2 = availableBits;
                return;
            }

            // A hidden partial pixel is dropped: the position moves past it and the rest of the
            // row is queued as bytes to skip.
            _xmax += availableBits;
            _activeLineByteCount = (int)((_rawPixelStreamMaxPosition - _xmax % _rawPixelStreamMaxPosition) / 8L);
            Reset();
            return;
        }

        // Whole pixels remain because the scan line filled; the caller's array itself is kept, not
        // copied, so its contents must stay unchanged until FlushPending renders them.
        _activeLineLength = endByte;
        _lastIncompleteLine = data;
        _activeLineOffset = offsetByte;
        _activeLineBitOffset = bitOffset;
        _xmax2 = availableBits;
    }

    /// <summary>
    /// Resets the buffered data state.
    /// </summary>
    private void Reset()
    {
        // Clears only the buffer; _xmax and the skip count keep the stream position.
        _lastIncompleteLine = null;
        _activeLineLength = 0;
        _activeLineOffset = 0;
        _activeLineBitOffset = 0;
        _xmax2 = 0L;
    }
    #endregion
}
