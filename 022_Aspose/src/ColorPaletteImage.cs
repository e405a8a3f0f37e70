/*
 * Writes palette-indexed rows of a BMP image into its stream, packing several pixels into one byte
 * when the bit depth is below 8. WriteRow either hands the whole rectangle to a compression
 * conversion or packs the row through the subclass's PackRow, while WriteRowBytes takes bytes that
 * are already packed. When a strip ends partway through a byte, that byte is held in _pendingByte
 * and merged into the next strip's first byte, so strips must be written in order. WriteLines then
 * places each line at its stream offset, advancing by the stride.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.Multithreading;

internal abstract class ColorPaletteImage : ScanlineReaderBase
{
    /// <summary>
    /// One mask per pixel slot in a byte, highest-order slot first; left unset when the bit depth
    /// is 8 or more.
    /// </summary>
    private readonly int[] _pixelMasks;
    /// <summary>
    /// Carries the bits of a byte that one strip started but did not complete over to the next
    /// strip.
    /// </summary>
    private byte _pendingByte;

    private byte[] _rowBuffer;

    public byte[] GetRowBuffer()
    {
        return _rowBuffer;
    }


    public void SetRowBuffer(byte[] data)
    {
        _rowBuffer = data;
    }

    protected abstract void PackRow(byte[] res, int[] data, Rectangle rect, ScanlineBounds block);

    protected ColorPaletteImage(BmpFile image, StreamContainer streamContainer, IColorPalette palette)
        : base(image, streamContainer, palette)
    {
        ushort bitsPerPixel = image.GetBitsPerPixel();

        if (bitsPerPixel < 8)
        {
            // Example at 4 bits per pixel: pixelsInByte is 2 and ChannelMask is 0x0F, giving masks
            // 0xF0 then 0x0F; at 1 bit the masks run from 0x80 down to 0x01.
            int pixelsInByte = 8 / bitsPerPixel;
            int ChannelMask = (1 << bitsPerPixel) - 1;

            _pixelMasks = new int[pixelsInByte];
            for (int i = 0; i < pixelsInByte; i++)
            {
                int shift = (bitsPerPixel * (pixelsInByte - i - 1));
                _pixelMasks[i] = (ChannelMask << shift);
            }
        }
    }

    public bool HasPartialBytes() =>
        !CompressionChecks.aign(GetImageHeader().GetCompression());

    public void WriteRow(Rectangle bounds, int[] data)
    {
        // When the header reports a supported compression, the packing path below is skipped
        // entirely.
        if (GetImageHeader().IsCompressionSupported())
        {
            WriteConverted(data, bounds);

            return;
        }

        var block = GetScanlineBounds(bounds);
        // Holds EndByte bytes for every line of the strip.
        var res = new byte[block.EndByte * bounds.Height];

        if (block.StartBit != 0)
        {
            // A strip that starts mid-byte continues the byte left over from the previous strip.
            res[0] = _pendingByte;
        }

        PackRow(res, data, bounds, block);

        if (GetImageHeader().IsRleCompressionValid())
        {
            // With valid RLE compression the packed result is replaced by the row buffer, which is
            // then written in one piece at the current stream position.
            res = GetRowBuffer();
        }

        if (!block.IsRowEnd)
        {
            // If the row does not end in this strip, its last byte is still incomplete, so it is
            // kept back and one byte fewer is written per line.
            block.EndByte--;
            _pendingByte = res[res.Length - 1]; //will be applied to next strip
        }

        if (GetImageHeader().IsRleCompressionValid())
        {
            GetStreamContainer().Write(res);
        }
        else
        {
            // process rest of image
            WriteLines(res, block.EndByte, block.ByteCount, 
                block.StartOffset, block.Stride,
                bounds.Height);
        }
    }

    /// <summary>
    /// Stores  pixel data to image stream. 
    /// </summary>
    /// <param name="bounds">Region to be processed</param>
    public void WriteRowBytes(Rectangle bounds, byte[] data, int mask)
    {
        var block = GetScanlineBounds(bounds);

        // True when the region's right edge reaches the image width; it makes MergePartialByte
        // write out the pending byte even if not every slot is filled.
        bool startsAt8BitBound = bounds.Right == GetImageHeader().GetWidth();
        bool alreadyEmitted = false;

        if (block.StartBit != 0)
        {
            var channelBitDepth = GetImageHeader().GetBitsPerPixel();
            var length = bounds.Width * channelBitDepth;
            var offset = block.StartBit / channelBitDepth;

            // Merges the leading pixels into the byte left over from the previous strip.
            MergePartialByte(channelBitDepth,
                offset, 
                length, 
                data, mask,
                startsAt8BitBound);

            alreadyEmitted = true;
        }

        if (!block.IsRowEnd)
        {
            block.EndByte--;

            var channelBitDepth = GetImageHeader().GetBitsPerPixel();
            var start = bounds.Left * channelBitDepth;
            var byteIndex = start / 8;
            var finish = bounds.Right * channelBitDepth;
            // Example at 1 bit per pixel with Left 3 and Right 13: start is 3, byteIndex 0, finish
            // 13 and length 1, so blockLength is 1 plus mask; rem is 5, rest clamps to 0, and the
            // first 5 pixel slots of that byte are merged.
            var length = (finish - 1) / 8;
            var blockLength = length - byteIndex + mask;

            if (!alreadyEmitted || blockLength != mask)
            {
                int rem = finish % 8;
                int rest = rem - bounds.Width * channelBitDepth;
                if (rest < 0)
                {
                    rest = 0;
                }
                int remSize = (rem - rest);
                int end = (rest / channelBitDepth);

                MergePartialByte(channelBitDepth, 
                    end,
                    remSize,
                    data,
                    blockLength,
                    startsAt8BitBound);

            }
        }

        // process rest of image
        WriteLines(data, block.EndByte, block.ByteCount, 
            block.StartOffset, block.Stride,
            bounds.Height);
    }

    private void WriteConverted(int[] data, Rectangle rect)
    {
        var size = CompressionChecks.aign(rect.Width, rect.Height);

        var res = new byte[size];

        CompressionChecks.aign(
            GetImageHeader().GetCompression(),
            data,
            res,
            rect
        );

        GetStreamContainer().Write(res);
    }


    /// <summary>
    /// Writes image data into image data stream
    /// </summary>
    /// <param name="data">Image raw data</param>
    /// <param name="blockStride">Block line width in bytes</param>
    /// <param name="blockLength">Image data length</param>
    /// <param name="blockBegin">Image data fragment begin</param>
    /// <param name="blockStep">Image data fragment stride</param>
    /// <param name="lines">Image height</param>
    private void WriteLines(byte[] data, int blockStride, int blockLength, long blockBegin, long blockStep, int lines)
    {
        InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;

        // Lines in data are blockStride bytes apart when data holds exactly blockStride bytes per
        // line, otherwise blockLength bytes apart, and that many bytes are written per line.
        var res = data.Length == blockStride * lines ? blockStride : blockLength;

        for (int i = 0; i < lines; i++)
        {
            // Checked before every line, so an interrupt on this thread stops the write with
            // OperationInterruptedException.
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
            }

            GetStreamContainer().Position = blockBegin;

            GetStreamContainer().Write(data, res * i, res);

            blockBegin += blockStep;
        }
    }

    private void MergePartialByte(int bitdepth,
        int byteOffset, 
        int length,
        byte[] buffer, 
        int index, 
        bool isBorder)
    {
        // ORs the masked pixel slots of buffer[index] into the pending byte, one slot for every
        // bitdepth bits of length.
        for (; byteOffset < _pixelMasks.Length && length > 0; byteOffset++, length -= bitdepth)
        {
            _pendingByte |= (byte)(buffer[index] & _pixelMasks[byteOffset]);
        }

        // The byte is written back and the pending byte cleared once every slot is filled or the
        // region reaches the row's right edge.
        if (byteOffset == _pixelMasks.Length || isBorder) //complete
        {
            buffer[index] = _pendingByte;
            _pendingByte = 0;
        }
    }
}
