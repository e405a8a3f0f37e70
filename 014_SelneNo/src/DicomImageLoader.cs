/*
 * Exposes uncompressed frames, stored one after another in a stream, as pages whose raw bytes can
 * be read a rectangle at a time. Load works out each frame's byte offset and length from
 * ImageInfo. LoadPage only keeps the stream, which LoadPartialRawData later seeks in, so LoadPage
 * must run before any raw data is read. Rows are copied into a strip buffer and handed to the
 * caller's loader one strip at a time, and ARGB loading is not offered.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal sealed class DicomImageLoader : ImageBase
{
    private Stream stream;

    public override bool IsRawDataSupported
    {
        get { return true; }
    }

    public override void Load(Stream source)
    {
        long offset = ImageInfo.Offset;
        // This is the byte count of one frame; for example, 512 x 512 at 16 bits allocated gives
        // 524288.
        long frameLength = (long)ImageInfo.Width * ImageInfo.Height * ImageInfo.BitsAllocated / 8;
        // A frame count of zero is treated as a single frame.
        long frameCount = ImageInfo.NumberOfFrames == 0 ? 1 : ImageInfo.NumberOfFrames;
        if (frameLength > 0)
        {
            long available = source.Length - offset;
            // The count is clipped to the whole frames that fit after the offset, with a minimum
            // of one. For example, 3 declared frames with 1,200,000 bytes available at 524288
            // bytes each give 2.
            frameCount = Math.Max(1, Math.Min(frameCount, available / frameLength));
        }

        pagesInfo = new PageInfo[frameCount];
        for (int i = 0; i < pagesInfo.Length; i++)
        {
            // The first page is always kept. A later page is added only if it ends within the
            // stream; otherwise the array is cut down to the pages already filled.
            if (i == 0 || offset + frameLength <= source.Length)
            {
                pagesInfo[i] = new PageInfo { Offset = offset, Length = frameLength };
            }
            else
            {
                Array.Resize<PageInfo>(ref pagesInfo, i);
                return;
            }

            offset += frameLength;
        }
    }

    protected override void LoadPartialRawData(Rectangle rectangle, int pageIndex, IPartialRawDataLoader loader)
    {
        // The rectangle must lie inside the image, though Right and Bottom may equal the width and
        // height.
        if (rectangle.Right > ImageInfo.Width || rectangle.Left < 0 || rectangle.Bottom > ImageInfo.Height || rectangle.Top < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312610954), StringDecoder.DecodeString(312611016));
        }

        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int bitsPerPixel = ImageInfo.GetBitsPerPixel();
        // A single buffer of rowLength * stripHeight bytes is reused for every strip.
        int stripHeight = ImageBase.CalculateStripHeight(MemoryMgr, rectangle, 4);
        int rowLength = BitUtils.BitsToBytes(rectangle.Width * bitsPerPixel);
        byte[] buffer = new byte[rowLength * stripHeight];
        foreach (Rectangle strip in rectangle.Split(rectangle.Width, stripHeight))
        {
            int bufferOffset = 0;
            for (int y = strip.Top; y < strip.Bottom; y++)
            {
                // The thread's interrupt monitor is checked before each row, so a long read can be
                // stopped between rows.
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
                }

                // Each image row starts at y times the byte length of a full image row within the
                // page, and the strip's left edge adds its own byte offset.
                long rowOffset = (long)y * BitUtils.BitsToBytes(ImageInfo.Width * bitsPerPixel);
                this.stream.Position = pagesInfo[pageIndex].Offset + BitUtils.BitsToBytes(strip.Left * bitsPerPixel) + rowOffset;
                int totalRead = 0;
                // Stream.Read may return fewer bytes than asked for, so it is repeated until the
                // row is full or a read returns nothing.
                while (totalRead < rowLength)
                {
                    int bytesRead = this.stream.Read(buffer, bufferOffset + totalRead, rowLength - totalRead);
                    if (bytesRead <= 0)
                    {
                        break;
                    }

                    totalRead += bytesRead;
                }

                bufferOffset += rowLength;
            }

            // The strip and its bottom-right corner tell the loader which part of the image these
            // bytes cover. The last strip may hold fewer rows than the buffer has room for.
            loader.Process(strip, buffer, strip.Location, new Point(strip.Right, strip.Bottom));
        }
    }

    protected override void LoadPartialArgb32(Rectangle rectangle, int pageIndex, IPartialArgb32PixelLoader loader)
    {
        // Only raw data loading is provided by this loader.
        throw new NotSupportedException();
    }

    protected override void LoadPage(Image image, Stream source, int pageIndex, LoadOptions loadOptions)
    {
        this.stream = source;
    }
}
