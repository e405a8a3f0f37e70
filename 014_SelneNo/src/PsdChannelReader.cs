/*
 * Reads RLE-compressed channel data of a PSD/PSB image one rectangular region at a time. Before
 * the compressed bytes comes a table of per-row compressed lengths. The constructor sizes that
 * table as height × channels × 2 for version 1, or × 4 for version 2. The nested RowDecoder sums
 * the table's entries to locate a row's compressed data and to limit how much the decompressor may
 * read. DecodeRows passes each request to the RowDecoder picked by channelsCount, and all decoders
 * share this reader's table cache and stream container, so a call through one decoder repositions
 * the stream for the others.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.Sources;

[Tag]
internal sealed class PsdChannelReader : PsdRasterLoader
{
    private readonly long dataStreamStartPosition;
    /// <summary>
    /// Computed as height × channels × bytesPerPixel, which is the byte size of the row-length
    /// table. For example, version 1 with 100 rows and 3 channels gives 600. RowDecoder adds it to
    /// the data offset to find where the compressed data begins.
    /// </summary>
    private readonly int bytesPerPixelRow;
    /// <summary>
    /// Table cache shared by every RowDecoder. This array holds the bytes, bufferPosition holds the
    /// table offset its first byte came from, and bufferDataOffset holds how many bytes are valid.
    /// ReadRowBytes refills and updates all three by ref.
    /// </summary>
    private byte[] decompressedDataBuffer;
    private int bufferDataOffset;
    private int bufferPosition;
    /// <summary>
    /// Indexed by the value DecodeRows receives as channelsCount.
    /// </summary>
    private RowDecoder[] rleStreams;
    /// <summary>
    /// 2 for version 1 and 4 for version 2; the constructor rejects any other version.
    /// </summary>
    private readonly int bytesPerPixel;
    internal PsdChannelReader(StreamContainer streamContainer, long dataStreamStartPosition, PsdHeader psdHeader, IIntBlockWriter blockWriter,
        StreamSource sourceStreamSource, StreamSource baseStreamSource, LoadOptions loadOptions) :
        base(streamContainer, dataStreamStartPosition, psdHeader, blockWriter, sourceStreamSource, baseStreamSource, loadOptions)
    {
        switch (psdHeader.Version)
        {
            case 1:
                this.bytesPerPixel = 2;
                break;
            case 2:
                this.bytesPerPixel = 4;
                break;
            default:
                throw new PsdImageException("Invalid Version of PSD file.");
        }
        this.bytesPerPixelRow = GetFormat().GetHeight() * GetFormat().GetChannels() * this.bytesPerPixel;
        this.dataStreamStartPosition = dataStreamStartPosition;
    }

    public override long GetOffset()
    {
        return this.dataStreamStartPosition;
    }

    /// <summary>
    /// channelsCount picks the decoder. The region and output buffer pass through unchanged, and
    /// bufferOffset becomes the decoder's per-read cap.
    /// </summary>
    protected override void DecodeRows(Point start, Point end, int channelsCount, byte[] destinationBuffer, int bufferOffset, out int readBytes, out int readRows)
    {
        rleStreams[channelsCount].DecodeRegion(start, end, destinationBuffer, bufferOffset, out readBytes, out readRows);
    }

    /// <summary>
    /// Tracks decoding of one channel: the row and the byte within it that the RLE stream has
    /// reached. A request that continues from that point reuses the open stream. Any other row, or
    /// an earlier byte in the same row, restarts from the length table.
    /// </summary>
    private sealed class RowDecoder
    {
        private readonly PsdChannelReader stream;
        /// <summary>
        /// Passed to ReadRowBytes as lineBytesCount, which limits how many bytes each cache refill
        /// may read.
        /// </summary>
        private readonly int paddingSize;
        private readonly long dataStartPosition;
        private readonly int channelsToSkip;
        private long dataPosition;
        /// <summary>
        /// Width in bytes of one length-table entry. 4 selects 32-bit entries and 2 selects 16-bit
        /// entries; ReadRowBytes throws for any other value.
        /// </summary>
        private readonly int usedPsbVariant;
        private RleDecompressStream bitStream;
        private int bufferPositionInBytes;
        private int currentDecompressedRow;

        public RowDecoder(PsdChannelReader stream, int channelsToSkip, int channelsCount, int paddingSize, int usedPsbVariant)
        {
            this.paddingSize = paddingSize;
            this.channelsToSkip = channelsToSkip;
            this.stream = stream;
            // Compressed data starts after the whole length table, shifted by channelsToSkip.
            this.dataStartPosition = stream.GetDataOffset() + stream.bytesPerPixelRow + channelsToSkip;
            this.dataPosition = this.dataStartPosition;
            this.usedPsbVariant = usedPsbVariant;
        }
        /// <summary>
        /// Sums bytesAmount consecutive length-table entries, starting at currentPosition relative
        /// to dataContainerStart, and moves currentPosition past them. If bytesAmount is zero or
        /// less, it returns 0 without touching the stream.
        /// </summary>
        public static int ReadRowBytes(int bytesAmount, ref int currentPosition, int lineBytesCount, ref int bufferPosition, byte[] currentBuffer, StreamContainer container, long dataContainerStart, int usedPsbVariant, ref int bufferedRows)
        {
            if (usedPsbVariant == 4)
            {
                return ReadForRleLongHeader(bytesAmount, ref currentPosition, lineBytesCount, ref bufferPosition, currentBuffer,
                    container, dataContainerStart, ref bufferedRows);
            }
            if (usedPsbVariant == 2)
            {
                return ReadForRleLongHeader2(bytesAmount, ref currentPosition, lineBytesCount, ref bufferPosition, currentBuffer,
                    container, dataContainerStart, ref bufferedRows);
            }
            else
            {
                throw new ResourceException2("Incorrect PSD version.");
            }
        }
        /// <summary>
        /// Each loop step reads one 32-bit big-endian entry. The cache is refilled when the entry's
        /// four bytes are not all inside it, that is, when bufferOffset + 3 is not below
        /// bufferedRows. A refill seeks to the entry and reads up to the even-rounded buffer
        /// length, but never past the next multiple of lineBytesCount. For example, lineBytesCount
        /// 600 and currentPosition 590 allow 10 bytes. A short read throws.
        /// </summary>
        private static int ReadForRleLongHeader(int bytesAmount, ref int currentPosition, int lineBytesCount, ref int bufferPosition, byte[] currentBuffer, StreamContainer container, long dataContainerStart, ref int bufferedRows)
        {
            int bytesReadCount = 0;
            int lastReadBytesCount;
            double topBottomDiff;
            // The buffer length is rounded down to an even count, so 1001 becomes 1000.
            int readCount = currentBuffer.Length / 2 * 2;
            while (bytesAmount > 0)
            {
                int currentOffset = currentPosition;
                int bufferOffset = currentOffset - bufferPosition;
                if (bufferOffset < 0 || bufferOffset + 3 >= bufferedRows)
                {
                    container.Seek(dataContainerStart + currentOffset, SeekOrigin.Begin);
                    topBottomDiff = lineBytesCount - (currentPosition % lineBytesCount);
                    int readableCount = (int)System.Math.Min(readCount, topBottomDiff);
                    lastReadBytesCount = container.Read(currentBuffer, 0, readableCount);

                    if (lastReadBytesCount != readableCount)
                    {
                        throw new PsdImageException("Unexpected end of stream. RLE compression read operation failed to read exactly the amount of data needed based on the calculated row length.");
                    }

                    bufferOffset = 0;
                    bufferPosition = currentOffset;
                    bufferedRows = lastReadBytesCount;
                }
                int readedBytesCount = ByteOrderConverter.ReadInt32BigEndian(currentBuffer, bufferOffset);
                bytesReadCount += readedBytesCount;
                currentPosition += 4;
                bytesAmount--;
            }
            return bytesReadCount;
        }

        /// <summary>
        /// Same steps as ReadForRleLongHeader, but with 16-bit entries. Only two bytes must be
        /// cached (bufferOffset + 1 below bufferedRows), and the position advances by 2.
        /// </summary>
        private static int ReadForRleLongHeader2(int bytesAmount, ref int currentPosition, int lineBytesCount, ref int bufferPosition, byte[] currentBuffer, StreamContainer container, long dataContainerStart, ref int bufferedRows)
        {
            int bytesReadCount = 0;
            int lastReadBytesCount;
            double topBottomDiff;
            int readCount = currentBuffer.Length / 2 * 2;
            while (bytesAmount > 0)
            {
                int currentOffset = currentPosition;
                int bufferOffset = currentOffset - bufferPosition;
                if (bufferOffset < 0 || bufferOffset + 1 >= bufferedRows)
                {
                    container.Seek(dataContainerStart + currentOffset, SeekOrigin.Begin);
                    topBottomDiff = lineBytesCount - (currentPosition % lineBytesCount);
                    int readableCount = (int)System.Math.Min(readCount, topBottomDiff);
                    lastReadBytesCount = container.Read(currentBuffer, 0, readableCount);

                    if (lastReadBytesCount != readableCount)
                    {
                        throw new PsdImageException("Unexpected end of stream. RLE compression read operation failed to read exactly the amount of data needed based on the calculated row length.");
                    }

                    bufferOffset = 0;
                    bufferPosition = currentOffset;
                    bufferedRows = lastReadBytesCount;
                }
                int readedBytesCount = ByteOrderConverter.ReadInt16BigEndian(currentBuffer, bufferOffset);
                bytesReadCount += readedBytesCount;
                currentPosition = currentPosition + 2;
                bytesAmount--;
            }
            return bytesReadCount;
        }
        /// <summary>
        /// Decodes from start to end into targetArray in chunks of at most padding bytes. Each
        /// chunk is written at index 0, so only the last chunk remains in the array on return.
        /// readBytes receives the final bufferOffsetInBytes, and readRows receives the size of the
        /// last chunk.
        /// </summary>
        public void DecodeRegion(Point start, Point end, byte[] targetArray, int padding, out int readBytes, out int readRows)
        {
            // Byte offset of the first requested pixel within its row. For example, X 10 at 16
            // bits per pixel gives 20.
            int startOffsetInBytes = (start.X * stream.GetFormat().GetBitDepth()) / 8;
            // A restart is needed for any other row, or for the same row when the start lies
            // before bytes already decoded, because the RLE stream only moves forward.
            bool isNew = (this.currentDecompressedRow != start.Y) || (start.Y == this.currentDecompressedRow && startOffsetInBytes < this.bufferPositionInBytes);
            if (isNew)
            {
                this.dataPosition = this.dataStartPosition;
                int tmpStart = start.Y;
                if (tmpStart > 0)
                {
                    int scanLinePosition = this.channelsToSkip;
                    // Summing the lengths of rows 0 to start.Y - 1 gives how far past
                    // dataStartPosition the requested row's compressed data begins.
                    int bytesCount = ReadRowBytes(tmpStart, ref scanLinePosition, this.paddingSize, ref stream.bufferPosition, stream.decompressedDataBuffer, stream.GetStreamContainer(), stream.GetDataOffset(), this.usedPsbVariant, ref stream.bufferDataOffset);
                    this.dataPosition += bytesCount;
                }
                this.bufferPositionInBytes = 0;
                this.currentDecompressedRow = start.Y;
                // Clearing the stream forces it to be reopened below at the new dataPosition.
                this.bitStream = null;
            }
            if (this.bitStream == null)
            {
                // Each count entry is usedPsbVariant bytes, so row 10 with 2-byte entries and no
                // skip starts at table offset 20.
                // The counts of all remaining rows limit how far the decompressor may read.
                int tmpStart = (this.currentDecompressedRow * this.usedPsbVariant) + this.channelsToSkip;
                int fullStartLinePosition = stream.GetFormat().GetHeight() - this.currentDecompressedRow;
                int bytesCount = ReadRowBytes(fullStartLinePosition, ref tmpStart, this.paddingSize, ref stream.bufferPosition, stream.decompressedDataBuffer, stream.GetStreamContainer(), stream.GetDataOffset(), this.usedPsbVariant, ref stream.bufferDataOffset);
                // The length-table reads above moved the shared container, so it must be
                // repositioned to the row's compressed data before the decompressor is created.
                stream.GetStreamContainer().Seek(this.dataPosition, SeekOrigin.Begin);
                bitStream = new RleDecompressStream(stream.GetStreamContainer(), bytesCount);
            }

            int rowStride = stream.GetRowStride();
            // Bytes still to decode: the index of the last byte holding pixel end.X - 1, minus
            // what is already decoded in the current row, plus one and a full stride for each
            // further row. For example, with 8 bits per pixel, end.X 4, one row and nothing
            // decoded yet: (24 + 7) / 8 = 3, plus 1, gives 4.
            int remainingBytes = ((end.X - 1) * stream.GetFormat().GetBitDepth() + stream.GetFormat().GetBitDepth() - 1) / 8 -
                                 bufferPositionInBytes + (1 + (end.Y - start.Y - 1) * rowStride);
            var bufferOffsetInBytes = startOffsetInBytes - bufferPositionInBytes;
            bool isTargetWasAllocated;
            int decrementedBytes;

            do
            {
                isTargetWasAllocated = false;
                // Each chunk is capped at padding bytes and never exceeds remainingBytes.
                decrementedBytes = this.bitStream.ReadDecompressed(targetArray, 0, System.Math.Min(remainingBytes, padding));

                // A zero-byte read means the compressed data ended early. Without this check, the
                // loop could repeat forever while bufferOffsetInBytes stays at or above padding.
                if (decrementedBytes == 0)
                {
                    throw new PsdImageException("Unexpected end of stream. RLE compression read operation failed to read exactly the amount of data needed based on the calculated row length.");
                }

                remainingBytes -= decrementedBytes;
                // Carries the in-row position across chunks. For example, with rowStride 100,
                // position 30 and 250 bytes read, the position becomes 80 and the row advances by
                // 2.
                int readBytesCountAccum = decrementedBytes + this.bufferPositionInBytes;
                int readBytesMod2 = readBytesCountAccum % rowStride;
                int readRowsIncrement = readBytesCountAccum / rowStride;

                this.bufferPositionInBytes = readBytesMod2;
                this.currentDecompressedRow = this.currentDecompressedRow + readRowsIncrement;

                // While the requested start lies beyond the current chunk, that chunk is
                // discarded, the offset is reduced by its size, and another chunk is read.
                if (bufferOffsetInBytes >= padding)
                {
                    bufferOffsetInBytes -= decrementedBytes;
                    isTargetWasAllocated = true;
                }
            }
            while (isTargetWasAllocated);

            readBytes = bufferOffsetInBytes;
            readRows = decrementedBytes;
        }
    }
}
