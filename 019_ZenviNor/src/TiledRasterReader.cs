using ZenviNor;
using System;
using System.Collections.Concurrent;
using System.IO;
/// <summary>
/// Reads an image whose pixel data is split into per-sample compressed substreams, one chunk per
/// record, and copies requested rectangles into a destination.
/// </summary>
internal sealed class TiledRasterReader : ImageCodecBase
{
    /// <summary> Size of a scanline in bytes</summary>
    private int scanlineSize;

    public TiledRasterReader(ImageDecodeState state)
        : base(state)
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool CanWriteRegions()
    {
        return true;
    }
    /// <summary> Reads chunk offset table and initializes data chunks</summary>
    /// <param name="stream">Source data stream</param>
    public override void ReadHeader(Stream stream)
    {
        stream.Position = 0;
        // Skips the fixed header: GetCount() bytes plus a 4-byte field, leaving the stream at the
        // chunk table length.
        SeekForward(Context.GetCount() + 4, stream);

        // A flag value of zero still yields one slot, so a single-record file has a valid table.
        Items = new ResourceHolder2[Context.GetFlags() == 0 ? 1 : Context.GetFlags()];
        // Table end is the current position plus the 4-byte length field plus the length it holds;
        // chunk offsets are relative to this bound.
        var posBound = stream.Position + 4 + ReadInt32(stream);
        int nextPosition = 0;
        while (stream.Position < posBound && stream.Position < stream.Length)
        {
            var chunkPosition = ReadInt32(stream) + posBound;
            var chunk = new ResourceHolder2();
            chunk.SetOffset(chunkPosition);
            // More offsets than slots means the table disagrees with the declared record count.
            if (nextPosition >= Items.Length)
            {
                throw new ArgumentOutOfRangeException("nextPosition");
            }

            Items[nextPosition] = chunk;
            nextPosition++;
        }
    }

    /// <summary>
    /// Not supported by this reader.
    /// </summary>
    protected override void ReadRegion(Rectangle bounds, int recordNumber, IRegionFiller dest)
    {
        throw new NotSupportedException();
    }

    /// <summary> Actual image bitmap data receiver: reads image data chunks in bounds</summary>
    /// <param name="bounds">Requested image rectangle</param>
    /// <param name="recordNumber">Selected chunk within image.</param>
    /// <param name="dest">Output image destination</param>
    protected override void ReadRegionData(Rectangle bounds, int recordNumber, IRenderOptions2 dest)
    {
        // Get requested chunk array
        ResetStreams(recordNumber);
        // The tag holds the substreams built by SplitStreams; null means ReadImage was not called
        // for this record.
        var imageChunkStreams = Items[recordNumber].GetTag() as RleDecompressStream[];
        if (imageChunkStreams == null)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError("imageChunkStreams");
        }
        // Validate bounds
        if (bounds.Right > Context.GetLeft() || bounds.Left < 0 || bounds.Bottom > Context.GetTop() || bounds.Top < 0)
        {
            throw new ArgumentOutOfRangeException("bounds", "Wrong bounds object has been specified.");
        }

        int requestByteWidth, imageByteWidth, destPointer;
        // With several planes each stream carries one byte per pixel, so widths are in pixels; a
        // single interleaved stream needs widths times scanlineSize. Example: width 10,
        // scanlineSize 3 gives 30 bytes per row.
        if (imageChunkStreams.Length > 1)
        {
            // For many byte per sample it copies only one sample per pixel
            requestByteWidth = bounds.Width;
            imageByteWidth = Context.GetLeft();
        }
        else
        {
            requestByteWidth = bounds.Width * scanlineSize;
            imageByteWidth = Context.GetLeft() * scanlineSize;
        }

        // Linear byte offset of the first requested pixel, e.g. X 2, Y 1, scanlineSize 3, row
        // width 30 gives 36.
        destPointer = (imageChunkStreams.Length > 1 ? bounds.X : bounds.X * scanlineSize) + bounds.Y * imageByteWidth;
        SkipBytes(imageChunkStreams[0], destPointer);
        // Only the three-plane case advances the second and third streams; other plane counts
        // read stream 0 alone.
        if (imageChunkStreams.Length == 3)
        {
            SkipBytes(imageChunkStreams[1], destPointer);
            SkipBytes(imageChunkStreams[2], destPointer);
        }

        // offset
        destPointer = imageByteWidth - requestByteWidth;

        var tempBytesRow = new byte[requestByteWidth];
        try
        {
            // Buffer granule passed to GetSubRegion; the region obtained here is always released
            // in the finally block.
            var bufPosition = scanlineSize + (int)dest.ConvertValue(1);
            // calculate subrect
            var subrect = this.GetData().GetSubRegion(bufPosition, new Rectangle(0, 0, requestByteWidth, bounds.Height), this);

            // Sized for scanlineSize bytes per pixel of the subregion, enough for all three planes
            // laid out one after another.
            var subbuf = new byte[subrect.Width * subrect.Height * scanlineSize];
            foreach (var region in RectangleSplitter.SplitIntoTiles(bounds, subrect))
            {
                int curPos1 = 0, curPos2, curPos2Width, curPos3;
                // Planes two and three start after one and two plane-sized blocks of region.Width
                // times region.Height bytes.
                curPos2 = region.Width * region.Height;
                curPos2Width = curPos2 + region.Width * region.Height;
                for (int y = region.Y; y < region.Bottom; y++)
                {
                    // The first row of the bounds was already positioned by the initial skip;
                    // every other row must first skip the row gap.
                    if (y > bounds.Y)
                    {
                        SkipBytes(imageChunkStreams[0], destPointer);
                        if (imageChunkStreams.Length == 3)
                        {
                            SkipBytes(imageChunkStreams[1], destPointer);
                            SkipBytes(imageChunkStreams[2], destPointer);
                        }
                    }

                    // Read byte stream
                    imageChunkStreams[0].Read(tempBytesRow, 0, requestByteWidth);
                    System.Array.Copy(tempBytesRow, 0, subbuf, curPos1, requestByteWidth);
                    curPos1 += requestByteWidth;
                    if (imageChunkStreams.Length == 3)
                    {
                        imageChunkStreams[1].Read(tempBytesRow, 0, requestByteWidth);
                        System.Array.Copy(tempBytesRow, 0, subbuf, curPos2, requestByteWidth);
                        imageChunkStreams[2].Read(tempBytesRow, 0, requestByteWidth);
                        System.Array.Copy(tempBytesRow, 0, subbuf, curPos2Width, requestByteWidth);
                        curPos2 += requestByteWidth;
                        curPos2Width += requestByteWidth;
                    }
                }

                // Hands the whole tile to the destination once all of its rows have been gathered.
                dest.FillRegion(region, subbuf, region.Location, new Point(region.Right, region.Bottom));
            }
        }
        finally
        {
            this.GetData().ReleaseRegion(this);
        }
    }

    /// <summary> Prepares the data streams of the selected record for reading.</summary>
    public override void ReadImage(Stream stream, int recordNumber, EntityAppearance options)
    {
        scanlineSize = GetStride();
        // Drops any substreams from an earlier call before building new ones.
        Items[recordNumber].ReleaseItems();

        // Unpack pixel data
        Items[recordNumber].SetTag(SplitStreams(stream, Items[recordNumber]));
    }

    // Split data into substreams
    private RleDecompressStream[] SplitStreams(Stream textReader, ResourceHolder2 pixelStreamChunk)
    {
        // Substream offsets are relative to the position 8 bytes past the chunk start.
        SeekTo(pixelStreamChunk.GetOffset() + 8, textReader);
        long anchor = textReader.Position;

        // Read offsets: 4 bytes for each sample
        var offsets = ReadOffsets(textReader);
        var substreams = new RleDecompressStream[offsets.Length];
        for (int i = 0; i < offsets.Length; i++)
        {
            textReader.Position = anchor + offsets[i];
            // The last substream runs to 8 bytes before the end of the stream; others end where
            // the next begins.
            var streamLength = i == offsets.Length - 1 ? textReader.Length - 8 - textReader.Position : offsets[i + 1] - offsets[i];
            substreams[i] = new RleDecompressStream(new StreamContainer(textReader), streamLength);
        }

        return substreams;
    }

    // gets offset table
    private int[] ReadOffsets(Stream textReader)
    {
        int samplesPerPixel = ReadInt32(textReader);

        // The offset table holds at most 15 entries
        if (samplesPerPixel < 0 || samplesPerPixel > 15)
        {
            throw new ZenviNor.CadExceptions.DataMissmatchError("samplesPerPixel");
        }

        int[] offsets = new int[samplesPerPixel];
        for (int i = 0; i < samplesPerPixel; i++)
        {
            offsets[i] = ReadInt32(textReader);
        }

        // Skip potential offsets
        textReader.Position += (15 - samplesPerPixel) * 4;
        return offsets;
    }

    // skips bytes of the stream
    private void SkipBytes(RleDecompressStream reader, int desti)
    {
        // Zero or negative counts are a no-op, which happens when the request spans the full row
        // width.
        if (desti <= 0)
        {
            return;
        }

        // Passing a null buffer is used to advance the decompressor without keeping the bytes.
        reader.Read(null, 0, desti);
    }

    /// <summary>
    /// Rewinds every substream of the record so a read starts from the beginning of the pixel data;
    /// does nothing if the record was never loaded.
    /// </summary>
    private void ResetStreams(int recordNumber)
    {
        // Get requested chunk array
        var imageChunkStreams = Items[recordNumber].GetTag() as RleDecompressStream[];
        if (imageChunkStreams == null)
        {
            return;
        }

        // do the reset for all streams
        foreach (var stream in imageChunkStreams)
        {
            stream.Reset();
        }
    }
}
