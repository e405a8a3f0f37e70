/*
 * Decodes PackBits-compressed PSD layer channels one row span at a time. After the layer's data
 * offset comes a table of compressed row lengths for every row of every channel, followed by the
 * compressed rows. DecodeRow passes each request to the ChannelReader for that channel. A reader
 * finds where a row starts by summing table entries, and it keeps one RLE decoder running from its
 * current byte. The decoder is restarted only when a request moves to another row or goes
 * backwards. All readers share one cached window over the length table.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Sources;

/// <summary>
/// Represents packbits compressed layer rle data.
/// </summary>
[Label]
internal sealed class PsdRasterLayer : PsdRasterLoader
{
    private readonly long startPosition;
    /// <summary>
    /// Byte size of the row-length table, with one entry per row per channel: 100 rows x 4 channels
    /// x 2 bytes gives 800 bytes in version 1.
    /// </summary>
    private readonly int lengthTableSize;
    /// <summary>
    /// buffer, bufferOffset and bufferLength form a window over the length table that every
    /// ChannelReader shares through ref arguments. bufferOffset is the table offset of buffer[0],
    /// and bufferLength is the number of valid bytes in it.
    /// </summary>
    private byte[] buffer;
    private int bufferOffset;
    private int bufferLength;
    private ChannelReader[] channels;
    private int bytesPerLength;
    internal PsdRasterLayer(StreamContainer stream, long offset, PsdHeader layerHeader, IPixelTransform pixelTransform, StreamSource source, StreamSource secondarySource, LoadOptions loadOptions)
			: base(stream, offset, layerHeader, pixelTransform, source, secondarySource, loadOptions)
    {
        // Version 1 stores each row length in 2 bytes and version 2 in 4. Any other version throws
        // PsdImageException before the table size is computed.
        switch (layerHeader.GetVersion())
        {
            case 1:
                bytesPerLength = 2;
                break;
            case 2:
                bytesPerLength = 4;
                break;
            default:
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Max 16 bits");
        }
        lengthTableSize = GetHeader().GetHeight() * GetHeader().GetChannelCount() * bytesPerLength;
    }

    /// <summary>
    /// Gets start position of this fiber.
    /// </summary>
    public override long GetElapsed()
    {
        return startPosition;
    }

    /// <summary>
    /// Decompress one row of the image data
    /// </summary>
    /// <param name="pixelPosition">Pixel start position</param>
    /// <param name="lastPosition">Pixel end position</param>
    /// <param name="channelIndex">Channel index</param>
    /// <param name="destination">Destination data</param>
    /// <param name="destinationLength">Destination data length.</param>
    /// <param name="processedSrcBytes">Processed bytes in the source.</param>
    /// <param name="processedDestBytes">Processed bytes in the destination.</param>
    protected override void DecodeRow(SelneNo.Point pixelPosition, SelneNo.Point lastPosition, int channelIndex, byte[] destination, int destinationLength, out int processedSrcBytes, out int processedDestBytes)
    {
        channels[channelIndex].ReadRow(pixelPosition, lastPosition, destination, destinationLength, out processedSrcBytes, out processedDestBytes);
    }

    private sealed class ChannelReader
    {
        private readonly PsdRasterLayer parent;
        private readonly int bytesPerRow;
        private readonly long rleDataOffset;
        private readonly int lengthOffset;
        private long currentRowPosition;
        private int bytesPerLength;
        private RleDecompressor decompressor;
        /// <summary>
        /// Decoder position, held as a byte column within row currentY. ReadRow compares each
        /// request against it to decide whether the decoder can simply continue.
        /// </summary>
        private int currentX;
        private int currentY;

        public ChannelReader(PsdRasterLayer parent, int channelOffset, int lengthOffset, int bytesPerRow, int bytesPerLength)
        {
            this.bytesPerRow = bytesPerRow;
            this.lengthOffset = lengthOffset;
            this.parent = parent;
            rleDataOffset = parent.GetDataOffset() + parent.lengthTableSize + channelOffset;
            currentRowPosition = rleDataOffset;
            this.bytesPerLength = bytesPerLength;
        }

        public static int SumRowLengths(int linesCount, ref int currentRowStartOffset, int bytesPerRow, ref int bufOffset, byte[] buf, StreamContainer deviceStream, long rleDataOffset, int bytesPerLength, ref int bufferSize)
        {
            if (bytesPerLength == 4)
                return ReadLongRowLengths(linesCount, ref currentRowStartOffset, bytesPerRow, ref bufOffset,
                    buf, deviceStream, rleDataOffset, ref bufferSize);
            if (bytesPerLength == 2)
                return ReadShortRowLengths(linesCount, ref currentRowStartOffset, bytesPerRow, ref bufOffset,
                    buf, deviceStream, rleDataOffset, ref bufferSize);
            throw new PsdFormatException2("Unused parameter bytesPerRleCount");
        }

        /// <summary>
        /// Sums linesCount big-endian 16-bit entries, starting at table offset
        /// currentRowStartOffset and advancing it by 2 per entry. The shared window is refilled
        /// when an entry is not wholly inside it.
        /// </summary>
        private static int ReadShortRowLengths(int linesCount, ref int currentRowStartOffset, int bytesPerRow, ref int bufOffset, byte[] buf, StreamContainer deviceStream, long rleDataOffset, ref int bufferSize)
        {
            int localRleOffset;
            var total = 0;
            int startPoint, count;
            int rleLen = buf.Length / 2 * 2;

            for (; linesCount > 0; linesCount--)
            {
                startPoint = currentRowStartOffset;
                localRleOffset = startPoint - bufOffset;
                // Both bytes of the entry must lie in the window. An empty window (bufferSize 0)
                // always triggers a refill.
                if (localRleOffset < 0 || localRleOffset + 1 >= bufferSize)
                {
                    deviceStream.Seek(rleDataOffset + startPoint, SeekOrigin.Begin);
                    // A refill never runs past the next multiple of bytesPerRow: with bytesPerRow
                    // 200, offset 150 and a 4096-byte buffer, count is min(4096, 50) = 50.
                    int bufLength = bytesPerRow - currentRowStartOffset % bytesPerRow;
                    count = Math.Min(rleLen, bufLength);
                    if (deviceStream.Read(buf, 0, count) != count)
                        throw new PsdImageException("PsdImage is Truncated.");
                    localRleOffset = 0;
                    bufOffset = startPoint;
                    bufferSize = count;
                }
                int rleVal = BigEndianConverter.ReadBigEndianInt16(buf, localRleOffset);
                total += rleVal;
                currentRowStartOffset = currentRowStartOffset + 2;
            }
            return total;
        }

        /// <summary>
        /// Works like the 16-bit version but with 32-bit entries, so an entry needs four bytes in
        /// the window and the offset advances by 4.
        /// </summary>
        private static int ReadLongRowLengths(int linesCount, ref int currentRowStartOffset, int bytesPerRow, ref int bufOffset, byte[] buf, StreamContainer deviceStream, long rleDataOffset, ref int bufferSize)
        {
            int localRleOffset;
            var total = 0;
            int startPoint, count;
            int rleLen = buf.Length / 2 * 2;

            for (; linesCount > 0; linesCount--)
            {
                startPoint = currentRowStartOffset;
                localRleOffset = startPoint - bufOffset;
                if (localRleOffset < 0 || localRleOffset + 3 >= bufferSize)
                {
                    deviceStream.Seek(rleDataOffset + startPoint, SeekOrigin.Begin);
                    int bufLength = bytesPerRow - currentRowStartOffset % bytesPerRow;
                    count = Math.Min(rleLen, bufLength);
                    if (deviceStream.Read(buf, 0, count) != count)
                        throw new PsdImageException("PsdImage is Truncated.");
                    localRleOffset = 0;
                    bufOffset = startPoint;
                    bufferSize = count;
                }
                int rleVal = BigEndianConverter.ReadBigEndianInt32(buf, localRleOffset);
                total += rleVal;
                currentRowStartOffset = currentRowStartOffset + 4;
            }
            return total;
        }

        public void ReadRow(SelneNo.Point pixelPosition, SelneNo.Point lastPosition, byte[] destination, int destinationLength, out int processedSrcBytes, out int processedDestBytes)
        {
            int readedBytes;
            int index = pixelPosition.X * parent.GetHeader().GetBitsPerChannel() / 8;
            // The decoder only moves forward. A different row, or a column before its current
            // byte, forces a restart from that row's compressed start.
            if (currentY != pixelPosition.Y || pixelPosition.Y == currentY && index < currentX)
            {
                currentRowPosition = rleDataOffset;

                int rowIndex = pixelPosition.Y;
                if (rowIndex > 0)
                {
                    // A copy is used so that lengthOffset stays fixed. Summing the lengths of rows
                    // 0 to rowIndex-1 gives this row's start, counted from rleDataOffset.
                    int offset = lengthOffset;
                    currentRowPosition += SumRowLengths(rowIndex, ref offset, bytesPerRow, ref parent.bufferOffset,
                        parent.buffer, parent.GetStream(), parent.GetDataOffset(), bytesPerLength, ref parent.bufferLength);
                }
                currentX = 0;
                currentY = pixelPosition.Y;
                decompressor = null;
            }

            if (decompressor == null)
            {
                // Caps the decoder at the compressed bytes from row currentY to the last row, so
                // later calls can continue into the following rows without a restart.
                int offsetLength = currentY * bytesPerLength + lengthOffset;
                int rowSize = SumRowLengths(parent.GetHeader().GetHeight() - currentY, ref offsetLength, bytesPerRow,
                    ref parent.bufferOffset, parent.buffer, parent.GetStream(), parent.GetDataOffset(), bytesPerLength, ref parent.bufferLength);
                parent.GetStream().Seek(currentRowPosition, SeekOrigin.Begin);
                decompressor = new RleDecompressor(parent.GetStream(), rowSize);
            }

            var byteWidth = parent.GetBytesPerRow();
            // Bytes to decode, from the decoder's current byte through the byte that holds the
            // last bit of pixel lastPosition.X-1, plus whole rows when the span covers several
            // rows. For 100 pixels at 16 bits from column 0 on one row: (99*16+15)/8 + 1 = 200.
            var byteLeft = ((lastPosition.X - 1) * parent.GetHeader().GetBitsPerChannel() + parent.GetHeader().GetBitsPerChannel() - 1) / 8
                - currentX + (1 + (lastPosition.Y - pixelPosition.Y - 1) * byteWidth);
            // Decoded bytes between currentX and the requested column land first in destination.
            // start counts them and is returned as processedSrcBytes.
            var start = index - currentX;

            bool sameHeight;
            do
            {
                sameHeight = false;
                readedBytes = decompressor.Read(destination, 0, Math.Min(byteLeft, destinationLength));
                if (readedBytes == 0)
                {
                    throw new PsdImageException("Expected data.");
                }

                byteLeft -= readedBytes;
                // Converts the bytes consumed into a new row and column: with byteWidth 100,
                // currentX 40 and 130 bytes read, currentX becomes 70 and currentY grows by 1.
                var readedPixels = readedBytes + currentX;
                var pixelShift = readedPixels % byteWidth;
                var rowShift = readedPixels / byteWidth;

                currentX = pixelShift;
                currentY += rowShift;

                // If the whole chunk lies before the requested column, it is discarded by reducing
                // start, and the next read goes into the same destination.
                if (start >= destinationLength)
                {
                    start -= readedBytes;
                    sameHeight = true;
                }
            }
            while (sameHeight);

            processedSrcBytes = start;
            processedDestBytes = readedBytes;
        }
    }
}
