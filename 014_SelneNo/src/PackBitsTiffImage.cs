/*
 * Decodes PackBits-compressed TIFF data into buffers supplied by the caller. WritePixels binds a
 * fresh PackBitsDecoder to the strip reader, and each DecodeBlock call forwards to that decoder,
 * so WritePixels must run first. Between calls the decoder keeps its current input chunk, read
 * position and run progress in fields. A run that is split across input chunks or across output
 * buffers therefore resumes where it stopped.
 */
using SelneNo;
using SelneNo.ImageOptions;

[Configuration(FormatKind.Full)]
internal sealed partial class PackBitsTiffImage : TiffLoaderBase
{
    [Serialized]
    private PackBitsDecoder decoder;

    public PackBitsTiffImage(TiffOptions createOptions, int width, int height, LoadOptions loadOptions) : base(createOptions, width, height, loadOptions)
    {
    }

    [DefaultConstructor]
    private protected PackBitsTiffImage()
    {
    }

    public override void WritePixels(TiffStripReader source)
    {
        // Replaces any earlier decoder and drops its partial chunk and run progress; the explicit
        // cast throws if the reader does not implement IBufferSource.
        decoder = new PackBitsDecoder((IBufferSource)source);
    }

    public override Flags3 DecodeBlock(byte[] buffer, int bufferSize)
    {
        return decoder.Decode(buffer, bufferSize);
    }

    [Configuration(FormatKind.Full)]
    private sealed partial class PackBitsDecoder
    {
        [Serialized]
        private byte[] data;

        [Serialized]
        private int length;

        [Serialized]
        private int position;

        [Serialized]
        private PackBitsState state;

        [Serialized]
        private int count;

        [Serialized]
        private int runLength;

        [Serialized]
        private IBufferSource bufferSource;

        public PackBitsDecoder(IBufferSource source)
            : base()
        {
            bufferSource = source;
        }

        [DefaultConstructor]
        private protected PackBitsDecoder()
        {
        }

        /// <summary>
        /// Fills up to bufferSize bytes. On success it returns IsSet true with Level as the byte
        /// count, which falls short when the source reports end of data. A failed chunk returns
        /// IsSet false with the record's path as Label.
        /// </summary>
        public Flags3 Decode(byte[] buffer, int bufferSize)
        {
            int i = 0;
            while (i < bufferSize)
            {
                // Pulls the next chunk only when no chunk is held or every byte of the current one
                // has been consumed.
                if (data == null || position > length - 1)
                {
                    ImageRecord record = bufferSource.GetBuffer();
                    if (record.header == DecodeStatus.EndOfData)
                    {
                        break;
                    }
                    if (record.header == DecodeStatus.Failed)
                    {
                        Flags3 result = new Flags3();
                        result.IsSet = false;
                        result.Label = record.path;
                        return result;
                    }
                    data = record.data;
                    length = record.length;
                    position = 0;
                }
                if (state == PackBitsState.Header)
                {
                    // The header byte is signed: 0 to 127 starts a literal of b+1 bytes, and -1 to
                    // -127 repeats the next byte -b+1 times. For example, 0xFD is -3, which gives
                    // four copies.
                    sbyte b = (sbyte)data[position++];
                    if (b >= 0)
                    {
                        state = PackBitsState.Literal;
                        runLength = b + 1;
                        count = 0;
                    }
                    else if (b >= -127)
                    {
                        state = PackBitsState.Repeat;
                        runLength = -b + 1;
                        count = 0;
                    }
                    // A header byte of -128 is a no-op; the next byte is read as a header.
                }
                else if (state == PackBitsState.Literal)
                {
                    // Also stops at the chunk end; the outer loop then refills, and the literal
                    // continues from the new chunk.
                    while (count < runLength && position < length && i < bufferSize)
                    {
                        buffer[i++] = data[position++];
                        count++;
                    }
                    if (count == runLength)
                    {
                        state = PackBitsState.Header;
                    }
                }
                else if (state == PackBitsState.Repeat)
                {
                    // The value byte stays unconsumed until the run completes, so a run cut off by
                    // a full output buffer rereads it on the next call.
                    byte value = data[position];
                    while (count < runLength && i < bufferSize)
                    {
                        buffer[i++] = value;
                        count++;
                    }
                    if (count == runLength)
                    {
                        position++;
                        state = PackBitsState.Header;
                    }
                }
            }
            Flags3 result2 = new Flags3();
            result2.IsSet = true;
            result2.Level = i;
            return result2;
        }
    }
}
