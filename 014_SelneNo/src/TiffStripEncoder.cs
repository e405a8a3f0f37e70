/*
 * Compresses TIFF rows with PackBits before passing them to the next buffer processor. The first
 * pipeline request builds a PackBitsProcessor, prepares its output buffer, wraps it in a
 * StripRowFinisher and caches it. Each pushed buffer goes through ProcessBuffer and EncodeRows,
 * and every row is PackBits-encoded into the shared output array. Configure then hands the encoded
 * bytes to the next processor and tells it to finish the rows. Cached objects and their buffers
 * are marked for JSON serialization.
 */
using SelneNo;
using SelneNo.ImageOptions;

[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class TiffStripEncoder : TiffPixelDecoder
{
    [Newtonsoft.Json.JsonProperty]
    private StripRowFinisher bufferProcessor;

    /// <summary>
    /// Built only once; later calls return the cached finisher even if previousProcessor differs.
    /// </summary>
    protected override IAdvancedBufferProcessor __ncc4be7760251cabebc85c7f7(IAdvancedBufferProcessor previousProcessor)
    {
        if (bufferProcessor == null)
        {
            int rowsPerStrip = GetRowsPerStrip();
            PackBitsProcessor processor = new PackBitsProcessor(previousProcessor, rowsPerStrip, Options);
            // Flush allocates the output array, so it must run before the first row is encoded.
            processor.Flush();
            bufferProcessor = new StripRowFinisher(processor, Options);
        }

        return bufferProcessor;
    }

    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class StripRowFinisher : StripWriter<PackBitsProcessor>
    {
        /// <summary>
        ///     Call at the end of each row to decode or process a whole strip.
        /// </summary>
        public override void FinishRow() =>
            FinishRows(rowsPerStrip);
    }

    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed class PackBitsProcessor : IBufferPipeline, IAdvancedBufferProcessor
    {
        [Newtonsoft.Json.JsonProperty]
        private readonly IAdvancedBufferProcessor partialDataWriter;

        [Newtonsoft.Json.JsonProperty]
        private readonly int bytesInRow;

        [Newtonsoft.Json.JsonProperty]
        private readonly int outputSize;

        [Newtonsoft.Json.JsonProperty]
        private byte[] output;

        [Newtonsoft.Json.JsonProperty]
        private int outputIndex;

        /// <summary>
        /// Sizes the output for numberOfRowsToProcess rows at the PackBits worst case. Tiled images
        /// use the tile width for the row length.
        /// </summary>
        public PackBitsProcessor(IAdvancedBufferProcessor partialDataWriter, int numberOfRowsToProcess, TiffOptions options)
        {
            this.partialDataWriter = partialDataWriter;
            int width = options.IsTiled ? (int)options.TileWidth : (int)options.ImageWidth;
            // Bits are rounded up to whole bytes: 10 pixels at 1 bit need 2 bytes, and 100 pixels
            // at 24 bits need 300.
            int bytesInRow = (options.BitsPerPixel * width + 7) / 8;
            // PackBits: worst case is one header byte per 128 bytes of a row
            int outputSize = (bytesInRow + (bytesInRow + 127) / 128) * numberOfRowsToProcess;
            // For 300-byte rows, each row reserves 300 + 3 bytes.
            this.outputSize = outputSize;
            this.bytesInRow = bytesInRow;
        }

        /// <summary>
        /// Replaces the buffer and restarts at index 0, dropping anything encoded and not yet
        /// passed on.
        /// </summary>
        public void Flush()
        {
            output = new byte[outputSize];
            outputIndex = 0;
        }

        /// <summary>
        /// Passes the first outputIndex bytes to the next writer and then finishes the rows there.
        /// The buffer is not reset, so Flush is needed before the next batch.
        /// </summary>
        public void Configure(int numberOfRowsToProcess)
        {
            partialDataWriter.ProcessBuffer(output, outputIndex);
            partialDataWriter.FinishRows(numberOfRowsToProcess);
        }

        /// <summary>
        /// Encodes one row at a time, so runs never cross a row boundary. A count that is not a
        /// whole multiple of bytesInRow throws.
        /// </summary>
        public void EncodeRows(byte[] data, int count)
        {
            int inputCount = count;
            int inputOffset = 0;
            do
            {
                outputIndex = PackBitsEncode(data, inputOffset, bytesInRow, output, outputIndex);
                inputOffset += bytesInRow;
                inputCount -= bytesInRow;
            }
            while (inputCount >= bytesInRow);

            if (inputCount != 0)
                throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(StringDecoder.DecodeString(312880573)); // file is malformed and improper results would be returned
        }

        /// <summary>
        /// Writes PackBits groups and returns the new output index. Header −(n−1) means the next
        /// byte repeats n times, and header k means k+1 literal bytes follow. For example, 5 5 5 7
        /// 8 becomes FE 05 01 07 08.
        /// </summary>
        private static int PackBitsEncode(byte[] inputData, int inputOffset, int inputCount, byte[] data, int outputIndex)
        {
            const int maxBytesToEncode = 128;
            int inputEnd = inputOffset + inputCount - 1;
            int inputEndGuard = inputEnd - 1;
            while (inputOffset <= inputEnd)
            {
                int count = 1;
                byte b = inputData[inputOffset];

                // reduces output length for sequence of the same value.
                for (; count < maxBytesToEncode - 1 && inputOffset < inputEnd && inputData[inputOffset] == inputData[inputOffset + 1]; count++, inputOffset++)
                {
                }

                if (count > 1)
                {
                    // Moves past the last byte of the run, which the inner loop left unconsumed.
                    inputOffset++;
                    data[outputIndex++] = unchecked((byte)-(count - 1)); // runCount = count
                    data[outputIndex++] = b; // value
                }

                count = 0;
                int countIndex = outputIndex;
                // Literals continue while the next byte differs or the one after differs. Two
                // equal bytes then stay literal, and only three in a row end the group.
                while (count < maxBytesToEncode
                       && ((inputOffset < inputEnd && inputData[inputOffset] != inputData[inputOffset + 1]) 
                           || (inputOffset < inputEndGuard && inputData[inputOffset] != inputData[inputOffset + 2])))
                {
                    count++;
                    // The pre-increment leaves the slot at countIndex free for the header written
                    // after the group.
                    data[++outputIndex] = inputData[inputOffset++];
                }

                if (count > 0)
                {
                    data[countIndex] = unchecked((byte)(count - 1)); // runCount
                    // Moves past the last literal written, since the pre-increment left the index
                    // on it.
                    outputIndex++;
                }

                // A single final byte is appended to the open literal group when there is room.
                // Otherwise it becomes its own one-byte literal with header 0.
                if (inputOffset == inputEnd)
                {
                    if (count > 0 && count < maxBytesToEncode)
                    {
                        data[countIndex]++; // runCount + 1
                        data[outputIndex++] = inputData[inputOffset++]; // value
                    }
                    else
                    {
                        data[outputIndex++] = 0; // runCount
                        data[outputIndex++] = inputData[inputOffset++]; // value
                    }
                }
            }

            return outputIndex;
        }

        /// <summary>
        ///     Pushes the decoded or processed row.
        /// </summary>
        /// <param name="buffer">The buffer to process.</param>
        /// <param name="count">The number of bytes in buffer.</param>
        public void ProcessBuffer(byte[] buffer, int count) =>
            EncodeRows(buffer, count);
    }
}
