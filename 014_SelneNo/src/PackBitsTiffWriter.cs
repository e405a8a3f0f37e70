/*
 * Encodes TIFF rows with PackBits before handing them on. WrapBufferProcessor builds a
 * PackBitsRowEncoder sized from the options and block height, calls its Process to allocate the
 * buffer, then wraps it in a FlushingRowProcessor that is cached and returned on later calls.
 * Incoming bytes reach the encoder through ProcessBuffer, which packs them row by row into the
 * buffer. SetPass sends the packed bytes to the target and then reports how many rows were
 * finished.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.ImageOptions;

[Configuration(FormatKind.Internal)]
internal sealed class PackBitsTiffWriter : TiffDecoderBase
{
    public PackBitsTiffWriter(TiffOptions options, int width, int height)
        : base(options, width, height)
    {
    }

    [DefaultConstructor]
    protected PackBitsTiffWriter()
    {
    }

    protected override IAdvancedBufferProcessor WrapBufferProcessor(IAdvancedBufferProcessor target)
    {
        // Built once; later calls return the cached processor even when a different target is
        // passed.
        if (processor == null)
        {
            int blockHeight = this.GetBlockHeight();
            PackBitsRowEncoder encoder = new PackBitsRowEncoder(target, blockHeight, Options);
            // Process must run before any bytes arrive, because it allocates the buffer that
            // PackRow writes into.
            encoder.Process();
            processor = new FlushingRowProcessor(encoder, Options);
        }
        return processor;
    }

    [Serialized]
    private FlushingRowProcessor processor;

    [Configuration(FormatKind.Internal)]
    private sealed class PackBitsRowEncoder : IPostProcessor, IAdvancedBufferProcessor, IBufferProcessor
    {
        public PackBitsRowEncoder(IAdvancedBufferProcessor target, int rowsPerBlock, TiffOptions options)
        {
            this.target = target;
            int width = (int)(options.IsTiled ? options.TileWidth : options.ImageWidth);
            int rowBytes = (options.BitsPerPixel * width + 7) / 8;
            // Worst case adds one header byte per 128 literal bytes. A width of 100 at 24 bits per
            // pixel gives rowBytes (2400 + 7) / 8 = 300 and packedRowBytes 300 + 427 / 128 = 303,
            // multiplied by rowsPerBlock.
            int packedRowBytes = rowBytes + (rowBytes + 127) / 128;
            bufferSize = packedRowBytes * rowsPerBlock;
            rowByteCount = rowBytes;
        }

        [DefaultConstructor]
        protected PackBitsRowEncoder()
        {
        }

        public void Process()
        {
            buffer = new byte[bufferSize];
            position = 0;
        }

        public void SetPass(int rows)
        {
            // Only the first position bytes of the buffer hold packed data.
            target.ProcessBuffer(buffer, position);
            target.FinishRows(rows);
        }

        public void WriteBytes(byte[] data, int count)
        {
            // count is expected to be a whole multiple of rowByteCount; any remainder leads to the
            // TiffImageException.
            int offset = 0;
            int remaining = count;
            do
            {
                position = PackRow(data, offset, rowByteCount, buffer, position);
                offset += rowByteCount;
                remaining -= rowByteCount;
            }
            while (remaining >= rowByteCount);
            if (remaining != 0)
            {
                throw new TiffImageException(StringTable.GetString(1522757571));
            }
        }

        /// <summary>
        /// Packs length bytes from index into destination at position and returns the new write
        /// position. A run of 2 to 127 equal bytes becomes header -(count - 1) followed by the
        /// byte; a literal stretch of up to 128 bytes becomes header count - 1 followed by the
        /// bytes. Example: 5, 5, 5, 7 packs to FE 05 00 07.
        /// </summary>
        private static int PackRow(byte[] source, int index, int length, byte[] destination, int position)
        {
            int count;
            int last = index + length - 1;
            int header;
            int beforeLast = last - 1;
            while (index <= last)
            {
                count = 1;
                byte value = source[index];
                // Capping the run at 127 keeps its header within -1 to -126.
                while (count < 127 && index < last && source[index] == source[index + 1])
                {
                    count++;
                    index++;
                }
                if (count > 1)
                {
                    // Step past the run's final byte, which the loop only compared and did not
                    // advance over.
                    index++;
                    destination[position++] = (byte)(-(count - 1));
                    destination[position++] = value;
                }
                count = 0;
                // Reserve the header slot. Literal bytes are written after it by pre-increment,
                // and the count is stored back into the slot when the stretch ends.
                header = position;
                // A literal continues while the current byte differs from either of the next two.
                // It therefore stops only before three equal bytes, or before two equal bytes at
                // the row's end, which a run then takes.
                while (count < 128 && (index < last && source[index] != source[index + 1] || index < beforeLast && source[index] != source[index + 2]))
                {
                    count++;
                    destination[++position] = source[index++];
                }
                if (count > 0)
                {
                    destination[header] = (byte)(count - 1);
                    // position pointed at the last literal byte; this moves it past that byte.
                    position++;
                }
                // When exactly the last byte remains, neither loop can take it, since both need
                // index < last. It joins an open literal that has room, or else becomes its own
                // one-byte literal with header 0.
                if (index == last)
                {
                    if (count > 0 && count < 128)
                    {
                        destination[header]++;
                        destination[position++] = source[index++];
                    }
                    else
                    {
                        destination[position++] = 0;
                        destination[position++] = source[index++];
                    }
                }
            }
            return position;
        }

        public void FinishRow()
        {
            throw new System.NotImplementedException();
        }

        public void FinishRows(int rows)
        {
            throw new System.NotImplementedException();
        }

        public void ProcessBuffer(byte[] data, int count)
        {
            WriteBytes(data, count);
        }

        [Serialized]
        private IAdvancedBufferProcessor target;

        [Serialized]
        private int rowByteCount;

        [Serialized]
        private int bufferSize;

        [Serialized]
        private byte[] buffer;

        [Serialized]
        private int position;
    }

    [Configuration(FormatKind.Internal)]
    private sealed class FlushingRowProcessor : RowProcessorBase<PackBitsRowEncoder>
    {
        public FlushingRowProcessor(PackBitsRowEncoder encoder, TiffOptions options)
            : base(encoder, options)
        {
        }

        public override void FinishRow()
        {
            // Forwards to FinishRows with the base class's bupl value.
            FinishRows(bupl);
        }
    }
}
