/*
 * Scales a rectangle of 64-bit pixels by sampling the source at mapped pixel centres, filling one
 * reusable grid a tile at a time and passing each tile to the next filter. It also turns 48-bit
 * RGB samples into opaque 32-bit colours, hands write regions to RegionScheduler, and reads or
 * writes binary records. The tiled scaler has the most control flow: it clips each tile to the
 * target bounds, fills the tile's rows in parallel, then forwards the tile before the same array
 * is refilled. The record readers and writers each handle their fields in one fixed order with
 * BinaryReader and BinaryWriter, which use little-endian encoding.
 */
using System;
using System.IO;
using System.Threading.Tasks;

internal sealed class EmptyHandler {
    public EmptyHandler() {
    }
}

internal sealed class TiledImageProcessor : ImageProcessorBase, IArrayFilter, CopyStepBase {
    public TiledImageProcessor(int width, int height, int targetWidth, int targetHeight, IArrayFilter next, BufferFactory3 bufferFactory)
        : base(width, height, targetWidth, targetHeight, next, bufferFactory) {
    }

    /// <summary>
    /// Only 64-bit pixel data is handled here; the int path always throws.
    /// </summary>
    public override void ProcessIntTiles(IntRect source, int[] pixels, PackedPoint topLeft, PackedPoint bottomRight) {
        throw new NotSupportedException();
    }

    public void ProcessLongTiles(IntRect source, long[] pixels, PackedPoint topLeft, PackedPoint bottomRight) {
        IntRect bounds = this.d(source);
        // Nothing is done when the rectangle from d(source) has zero width or height.
        if (bounds.GetWidth() > 0 && bounds.GetHeight() > 0) {
            double scaleX = this.d();
            double scaleY = this.v();
            int offsetX = bounds.Left();
            int offsetY = bounds.Top();
            Grid<long> output = Allocator.v(AllocationPolicy.Standard).aViFc<long>(bounds.GetWidth(), bounds.GetHeight());
            int processed = 0;
            // The loop ends once the sizes of the processed tiles add up to this count; for
            // example, bounds of 100x10 with a 100x4 tile give tiles of heights 4, 4 and 2, that
            // is 400 + 400 + 200 = 1000.
            int total = bounds.GetWidth() * bounds.GetHeight();
            int sourceStride = source.GetWidth();
            int tileWidth = output.d();
            int tileHeight = output.v();
            int tileX = 0;
            int tileY = 0;
            IArrayFilter next = (IArrayFilter)iiz();
            ijd();
            while (processed < total) {
                // Shrinks the tile so that its right edge, and below its bottom edge, never pass
                // the bounds.
                int tileRight = offsetX + tileX + tileWidth;
                if (tileRight > bounds.Right()) {
                    tileWidth -= tileRight - bounds.Right();
                }

                int tileBottom = offsetY + tileY + tileHeight;
                if (tileBottom > bounds.Bottom()) {
                    tileHeight -= tileBottom - bounds.Bottom();
                }

                // Rows run in parallel, and each row writes only its own span from rowStart to
                // rowStart + tileWidth - 1, so no two rows touch the same element.
                Parallel.For(0, tileHeight, row => {
                    int rowStart = row * tileWidth;
                    for (int x = 0; x < tileWidth; x++) {
                        // Maps the centre of the target pixel back to the source, truncates it,
                        // and makes it relative to the source's top-left corner; for example,
                        // scaleX 2 and target column 3 give (int)(2 * 3.5) = 7, minus
                        // source.Left().
                        int sourceX = (int)(scaleX * (x + offsetX + tileX + 0.5)) - source.Left();
                        int sourceY = (int)(scaleY * (row + offsetY + tileY + 0.5)) - source.Top();
                        output.c()[x + rowStart] = pixels[sourceX + sourceY * sourceStride];
                    }
                });

                IntRect tile = new IntRect(offsetX + tileX, offsetY + tileY, tileWidth, tileHeight);
                // The array from c() is filled again for the next tile only after this call
                // returns.
                next.ProcessLongTiles(tile, output.c(), tile.GetLocation(), new PackedPoint(tile.Right(), tile.Bottom()));
                processed += tileWidth * tileHeight;
                // Tiles taller than one row step downward. Single-row tiles step across instead,
                // and at the end of a row tileX goes back to 0, tileY moves down one row and the
                // width is reset from d().
                if (tileHeight > 1) {
                    tileY += tileHeight;
                } else {
                    tileX += tileWidth;
                    if (tileX >= bounds.GetWidth()) {
                        tileX = 0;
                        tileY++;
                        tileWidth = output.d();
                    }
                }
            }

            // ijd() is called before the first tile and ijb().ocb() after the last one.
            ijb().ocb();
        }
    }
}

internal sealed class Rgb16ToRgb8Converter : PixelDecoderBase {
    private readonly int bytesPerPixel;

    private readonly bool littleEndian;

    public Rgb16ToRgb8Converter(int bitsPerPixel, int width, int height, IntRect area, ByteOrder byteOrder) : base(bitsPerPixel, width, height, area) {
        this.littleEndian = byteOrder == ByteOrder.LittleEndian;
        // Sets the step between pixels; for 48 bits it is 6, and any bytes after the six channel
        // bytes are skipped.
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void ConvertPixels(object destination, ref int index, byte[] data, int offset, int y, int count) {
        int[] pixels = (int[])destination;
        bool isLittleEndian = this.littleEndian;
        // Scales a 16-bit channel to 8 bits with rounding: 65535 gives 255.5, which truncates to
        // 255, and 0 gives 0.
        float scale = 0.0038910506f;
        for (int i = 0; i < count; i++) {
            int red, green, blue;
            if (isLittleEndian) {
                // Little-endian samples store the low byte first, big-endian samples the high byte
                // first.
                red = data[offset + 1] << 8 | data[offset];
                green = data[offset + 3] << 8 | data[offset + 2];
                blue = data[offset + 5] << 8 | data[offset + 4];
            } else {
                red = data[offset] << 8 | data[offset + 1];
                green = data[offset + 2] << 8 | data[offset + 3];
                blue = data[offset + 4] << 8 | data[offset + 5];
            }

            red = (int)(red * scale + 0.5f);
            green = (int)(green * scale + 0.5f);
            blue = (int)(blue * scale + 0.5f);
            if (red > 255) {
                red = 255;
            }

            if (green > 255) {
                green = 255;
            }

            if (blue > 255) {
                blue = 255;
            }

            // Packs the top byte as all ones (-16777216), red into bits 16-23, green into 8-15 and
            // blue into 0-7. Advancing index lets the caller continue after the last pixel
            // written.
            pixels[index++] = -16777216 | red << 16 | green << 8 | blue;
            offset += this.bytesPerPixel;
        }
    }
}

internal sealed class ResultWriter : ResultWriterBase {
    public ResultWriter(ColorSpace3 colorSpace, IImageOutput output)
        : base(colorSpace, output) {
    }

    /// <summary>
    /// Both overloads wrap their target in a job and hand area to RegionScheduler.d with the owner
    /// from this.v.d(). One wraps a copy step, the other a byte sink with its format.
    /// </summary>
    internal override void Execute(IntRect area, CopyStepBase step) {
        ProcessorAdapter adapter = new ProcessorAdapter(fcs, step);
        RegionScheduler.d(area, (DecodeHandler)adapter, (IRegionOwner)this.v.d());
    }

    internal override void Execute(IntRect area, BitFormat format, ByteSink sink) {
        ProfiledWriteJob job = new ProfiledWriteJob(fcs, sink, format);
        RegionScheduler.d(area, (DecodeHandler)job, (IRegionOwner)this.v.d());
    }
}

internal sealed class ContextWrapper : RecordProcessorBase {
    public ContextWrapper(ProcessorOptions2 options)
        : base(options) {
    }
}

internal sealed class HeaderSerializer2 : RecordWriterBase2 {
    public HeaderSerializer2() {
    }

    internal override void WriteBody(Record3 record, BinaryWriter writer) {
        ChunkRecord chunk = (ChunkRecord)record;
        // Fields are written in one fixed order, after the entry from RecordSerializer.d and
        // before the nested record. (int)(short) sign-extends a 16-bit value, so each such field
        // takes four bytes.
        RecordSerializer.d(((CapEntryBase)chunk).d(), writer);
        writer.Write((uint)chunk.oft());
        writer.Write((int)(short)chunk.v());
        writer.Write((int)(uint)chunk.ofy());
        writer.Write((uint)chunk.ofq());
        writer.Write((uint)chunk.ofn());
        writer.Write((int)(short)chunk.d());
        writer.Write((float)chunk.ofo());
        writer.Write((int)chunk.ofp());
        writer.Write((float)chunk.ofx());
        writer.Write((float)chunk.t());
        writer.Write((float)chunk.c());
        writer.Write((int)chunk.ofu());
        writer.Write(chunk.ofz());
        writer.Write(chunk.ofr());
        new NestedRecordWriter().WriteBody(chunk.ofs(), writer);
    }
}

internal sealed class PayloadSerializer : ValueSerializer {
    public PayloadSerializer() {
    }

    /// <summary>
    /// The two-byte handle is always written; the gain is added only when lsz() is greater than 4.
    /// The method always returns true.
    /// </summary>
    internal override bool WriteTo(RecordBase4 record, Stream stream) {
        ChannelWrapper channel = (ChannelWrapper)record;
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write((ushort)channel.GetStateHandle());
        if (channel.lsz() > 4u) {
            writer.Write(channel.GetGain());
        }

        return true;
    }
}

internal sealed class ContextCopy : ContextBase {
    internal ContextCopy(ContextBase context)
        : base(context) {
    }
}

internal sealed class RecordReader11 : RecordReaderBase4 {
    public RecordReader11() {
    }

    internal override Record3 ReadRecord(BinaryReader reader) {
        // Fields are read in one fixed order, and the two uint values are cast straight to
        // RecordKind4 and ChunkKind2. The checksum is read last and uses data.mxy(), which is
        // taken after the earlier values have been set.
        RecordData3 data = new RecordData3();
        data.d(ArrayReaders2.ReadIntegerValue(reader));
        data.d(reader.ReadSingle());
        data.d((RecordKind4)reader.ReadUInt32());
        data.d((ChunkKind2)reader.ReadUInt32());
        data.v(reader.ReadUInt32());
        data.d(reader.ReadUInt32());
        data.d(Checksum.lbo(data.mxy(), reader));
        return data;
    }
}
