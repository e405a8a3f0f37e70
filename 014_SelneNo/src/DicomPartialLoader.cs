/*
 * Reads DICOM frames stored as RLE-compressed segments and decodes only a requested rectangle.
 * LoadCore replaces a frame's payload with one RleDecompressor per segment, built from the offsets
 * in the frame's RLE header. LoadPartialRaw rewinds those decompressors and skips compressed data
 * up to the rectangle. It then reads row by row, skipping bytes outside the rectangle, and passes
 * chunks of rows to the loader. RequiresRawLoader returns true and the 32-bit ARGB path throws, so
 * callers must use the raw path.
 */
using SelneNo;
using SelneNo.FileFormats.Dicom;
using System;
using System.IO;

internal sealed class DicomPartialLoader : DicomFrameBase
{
    public DicomPartialLoader(DicomImageInfo info)
        : base(info)
    {
    }

    public override bool RequiresRawLoader()
    {
        return true;
    }

    protected override void LoadPartialArgb32(Rectangle rectangle, int frameIndex, IPartialArgb32PixelLoader loader)
    {
        throw new NotSupportedException();
    }

    protected override void LoadPartialRaw(Rectangle rectangle, int frameIndex, IPartialRawDataLoader loader)
    {
        // Decompressors read forward only, so they are rewound before each request; without this,
        // a second rectangle would continue from where the previous one stopped.
        ResetDecompressors(frameIndex);
        RleDecompressor[] decompressors = aknt[frameIndex].Payload as RleDecompressor[];
        if(decompressors == null)
        {
            throw new InvalidDataException(StringTable.GetString(1523011045));
        }
        // The rectangle must lie inside the image; any edge outside it throws before anything is
        // read.
        if(rectangle.Right > Info.Width || rectangle.Left < 0 || rectangle.Bottom > Info.Height || rectangle.Top < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523011014), StringTable.GetString(1523011019));
        }
        int lineSize;
        int imageLineSize;
        int bytesPerPixel = Info.dkzu();
        // With several segments, sizes are taken as one byte per pixel per segment. A single
        // segment uses Info.dkzu() per pixel, which BitsToBytes treats as a bit count.
        if(decompressors.Length > 1)
        {
            lineSize = rectangle.Width;
            imageLineSize = Info.Width;
        }
        else
        {
            lineSize = LineSizeCalculator.BitsToBytes(rectangle.Width*bytesPerPixel);
            imageLineSize = LineSizeCalculator.BitsToBytes(Info.Width*bytesPerPixel);
        }
        // Bytes before the rectangle's first pixel: with a single 8-bit segment, an image 100 wide
        // and a rectangle at (10, 5), this is 10 + 5 × 100 = 510.
        int skip = (decompressors.Length > 1 ? rectangle.X : LineSizeCalculator.BitsToBytes(rectangle.X*bytesPerPixel)) + rectangle.Y*imageLineSize;
        Skip(decompressors[0], skip);
        // Only a three-segment layout advances and reads segments 1 and 2; with any other count,
        // segment 0 alone is used.
        if(decompressors.Length == 3)
        {
            Skip(decompressors[1], skip);
            Skip(decompressors[2], skip);
        }
        // Gap from the end of one rectangle row to the start of the next: the rest of this row
        // plus the left part of the next one.
        skip = imageLineSize - lineSize;
        byte[] line = new byte[lineSize];
        int chunkHeight = DicomImageBase.ComputeChunkHeight(PixelSource, rectangle, 4);
        // One buffer reused for every chunk, sized for chunkHeight rows.
        byte[] data = new byte[LineSizeCalculator.BitsToBytes(rectangle.Width*bytesPerPixel)*chunkHeight];
        foreach(Rectangle chunk in rectangle.dpen(rectangle.Width, chunkHeight))
        {
            // Three segments are stored as back-to-back planes at offsets 0, w × h and 2 × w × h
            // within the chunk.
            int firstOffset = 0;
            int secondOffset = chunk.Width*chunk.Height;
            int thirdOffset = secondOffset + chunk.Width*chunk.Height;
            int y = chunk.Y;
            while(y < chunk.Bottom)
            {
                // The initial skip already reaches the rectangle's first row, so the gap is
                // skipped only before later rows.
                if(y > rectangle.Y)
                {
                    Skip(decompressors[0], skip);
                    if(decompressors.Length == 3)
                    {
                        Skip(decompressors[1], skip);
                        Skip(decompressors[2], skip);
                    }
                }
                decompressors[0].Read(line, 0, lineSize);
                Array.Copy(line, 0, data, firstOffset, lineSize);
                firstOffset += lineSize;
                if(decompressors.Length == 3)
                {
                    decompressors[1].Read(line, 0, lineSize);
                    Array.Copy(line, 0, data, secondOffset, lineSize);
                    decompressors[2].Read(line, 0, lineSize);
                    Array.Copy(line, 0, data, thirdOffset, lineSize);
                    secondOffset += lineSize;
                    thirdOffset += lineSize;
                }
                y++;
            }
            loader.Process(chunk, data, chunk.Location, new Point(chunk.Right, chunk.Bottom));
        }
    }

    protected override void LoadCore(Image image, Stream stream, int frameIndex, LoadOptions loadOptions)
    {
        // The old payload is disposed before new decompressors are stored in it.
        aknt[frameIndex].Dispose();
        aknt[frameIndex].Payload = CreateDecompressors(stream, aknt[frameIndex]);
    }

    private RleDecompressor[] CreateDecompressors(Stream stream, FrameEntry frame)
    {
        // position marks the start of the RLE header, from which every segment offset is measured.
        DicomImageBase.SeekStream(frame.StartOffset, stream);
        long position = stream.Position;
        int[] offsets = ReadSegmentOffsets(stream);
        RleDecompressor[] decompressors = new RleDecompressor[offsets.Length];
        for(int i = 0; i < offsets.Length; i++)
        {
            stream.Position = position + offsets[i];
            // Each segment ends where the next begins, and the last one runs to the end of the
            // stream; all decompressors wrap the same stream.
            long count = (i == offsets.Length - 1) ? (stream.Length - stream.Position) : (offsets[i + 1] - offsets[i]);
            decompressors[i] = new RleDecompressor(new StreamContainer(stream), count);
        }
        return decompressors;
    }

    private int[] ReadSegmentOffsets(Stream stream)
    {
        // The header is 16 Int32 values: a segment count of at most 15, followed by 15 offset
        // slots.
        int count = ReadInt32(stream);
        if(count < 0 || count > 15)
        {
            throw new InvalidDataException("The RLE header declares an invalid number of segments.");
        }
        int[] offsets = new int[count];
        for(int i = 0; i < count; i++)
        {
            offsets[i] = ReadInt32(stream);
        }
        // Unused slots are skipped so the stream ends after the 64-byte header: a count of 3 reads
        // 16 bytes and skips 48.
        stream.Position += (15 - count) * 4;
        return offsets;
    }

    private void Skip(RleDecompressor decompressor, int count)
    {
        // Skips by calling Read with a null buffer; a count of zero or below makes no call.
        if(count > 0)
        {
            decompressor.Read(null, 0, count);
        }
    }

    private void ResetDecompressors(int frameIndex)
    {
        RleDecompressor[] decompressors = aknt[frameIndex].Payload as RleDecompressor[];
        // A frame without a decompressor array in its payload is left alone.
        if(decompressors == null)
        {
            return;
        }
        foreach(RleDecompressor decompressor in decompressors)
        {
            decompressor.Reset();
        }
    }
}
