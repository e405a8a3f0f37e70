/*
 * Keeps a 32-bit ARGB raster in one of three stores picked once at construction: an int array, a
 * byte array with four big-endian bytes per pixel, or a stream from ZenviNor.Cache.fndy reached
 * through DataStreamContainer. SavePixelsInternal and the nested PixelRowLoader share one
 * row-major layout, where pixel (x, y) sits at index y*width+x, or at four times that as a byte
 * offset. Each takes a contiguous path for full-width rectangles and a row-by-row path otherwise.
 * The loader also splits huge requests into strips and maps pixels through the palette when one is
 * set.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class MemoryRasterImage2 : RasterImage
{
    private int m_width;
    private int m_height;
    private byte[] m_byteBuffer;
    private int[] m_intBuffer;

    /// <summary>
    /// Storage is chosen before the loader is created and before CopyFrom runs, so any source copy
    /// goes into the store already picked.
    /// </summary>
    internal MemoryRasterImage2(Image source, int width, int height)
    {
        m_width = width;
        m_height = height;
        AllocateStorage();
        DataLoader = new PixelRowLoader(this);
        if (source != null)
        {
            CopyFrom(source);
        }
    }

    public override int Width
    {
        get
        {
            return m_width;
        }
    }

    public override int Height
    {
        get
        {
            return m_height;
        }
    }

    public override int BitsPerPixel
    {
        get
        {
            return 32;
        }
    }

    /// <summary>
    /// Only the size fields change; the store picked by AllocateStorage is kept, and later offsets
    /// are computed with the new width.
    /// </summary>
    internal void SetSize(int width, int height)
    {
        m_width = width;
        m_height = height;
    }

    protected override void SavePixelsInternal(Rectangle rectangle, int[] pixels)
    {
        // All offsets below come from the rectangle returned by GetFittingRectangle, not the one
        // passed in, and pixels is consumed in row-major order from index 0.
        rectangle = Image.GetFittingRectangle(rectangle, pixels, m_width, m_height);
        int left = rectangle.Left;
        int right = rectangle.Right;
        int top = rectangle.Top;
        int rectWidth = rectangle.Width;
        int rectHeight = rectangle.Height;

        // A full-width rectangle covers whole rows, so its pixels form one run in the store; with
        // width 100, top 5 and 3 rows the run is 300 ints from index 500, or bytes 2000 to 3199.
        if (left == 0 && right == m_width)
        {
            if (m_intBuffer != null)
            {
                Array.Copy(pixels, 0, m_intBuffer, top * right, right * rectHeight);
                return;
            }

            if (m_byteBuffer != null)
            {
                int count = right * rectHeight;
                int offset = top * right * 4;
                for (int i = 0; i < count; i++)
                {
                    EndianBitConverter2.WriteInt32BigEndian(pixels[i], m_byteBuffer, offset);
                    offset += 4;
                }

                return;
            }

            // The stream path encodes through a scratch buffer that may be shorter than requested;
            // rounding its length down to whole pixels keeps each chunk aligned, and a zero size
            // would never make progress, hence the throw.
            int remaining = right * rectHeight * 4;
            byte[] buffer = ArrayAllocator.amub(remaining, false);
            int chunkSize = buffer.Length / 4 * 4;
            if (chunkSize == 0)
            {
                throw new OutOfMemoryException(ResourceStrings2.GetString(-923460847));
            }

            // The position is computed in long because top*width*4 can pass the int range for
            // stream-backed images.
            long position = (long)top * right * 4L;
            int pixelIndex = 0;
            while (remaining > 0)
            {
                int count = Math.Min(chunkSize, remaining);
                for (int i = 0; i < count; i += 4)
                {
                    EndianBitConverter2.WriteInt32BigEndian(pixels[pixelIndex++], buffer, i);
                }

                DataStreamContainer.Seek(position, SeekOrigin.Begin);
                DataStreamContainer.Write(buffer, 0, count);
                position += count;
                remaining -= count;
            }

            return;
        }

        if (m_intBuffer != null)
        {
            // For a partial rectangle each row of rectWidth pixels is copied separately and the
            // target moves on by a whole image row; with width 100 and a rectangle at (10,5) the
            // rows start at 510, 610 and so on.
            int targetIndex = top * m_width + left;
            for (int row = 0; row < rectHeight; row++)
            {
                Array.Copy(pixels, row * rectWidth, m_intBuffer, targetIndex, rectWidth);
                targetIndex += m_width;
            }

            return;
        }

        if (m_byteBuffer != null)
        {
            int pixelIndex = 0;
            for (int row = 0; row < rectHeight; row++)
            {
                int offset = ((top + row) * m_width + left) * 4;
                for (int col = 0; col < rectWidth; col++)
                {
                    EndianBitConverter2.WriteInt32BigEndian(pixels[pixelIndex++], m_byteBuffer, offset);
                    offset += 4;
                }
            }

            return;
        }

        // The stream variant works row by row too, seeking to ((top+row)*width+left)*4 for each
        // row and writing it in chunks of the scratch buffer.
        int rowBytes = rectWidth * 4;
        byte[] rowBuffer = ArrayAllocator.amub(rowBytes, false);
        int rowChunkSize = rowBuffer.Length / 4 * 4;
        if (rowChunkSize == 0)
        {
            throw new OutOfMemoryException(ResourceStrings2.GetString(-923460847));
        }

        int sourceIndex = 0;
        for (int row = 0; row < rectHeight; row++)
        {
            int remaining = rowBytes;
            long position = ((long)(top + row) * m_width + left) * 4L;
            while (remaining > 0)
            {
                int count = Math.Min(remaining, rowChunkSize);
                for (int i = 0; i < count; i += 4)
                {
                    EndianBitConverter2.WriteInt32BigEndian(pixels[sourceIndex++], rowBuffer, i);
                }

                DataStreamContainer.Seek(position, SeekOrigin.Begin);
                DataStreamContainer.Write(rowBuffer, 0, count);
                position += count;
                remaining -= count;
            }
        }
    }

    private void CopyFrom(Image source)
    {
        gizt(source.gizu());
    }

    private void AllocateStorage()
    {
        // A long product past the int range is the signal to go straight to disk storage, using
        // the long product for the size.
        int pixelCount = m_width * m_height;
        long longPixelCount = (long)m_width * m_height;
        // Disk storage is also forced when the cache type is CacheOnDiskOnly; 50000x50000 gives
        // 2,500,000,000 pixels, above int.MaxValue, so a stream of 10,000,000,000 bytes is
        // requested.
        if (ZenviNor.Cache.CacheType == CacheType.CacheOnDiskOnly || longPixelCount > int.MaxValue)
        {
            long byteSize = longPixelCount * 4L;
            DataStreamContainer = ZenviNor.Cache.fndy(byteSize);
            return;
        }

        // Allocation failures are swallowed so that the next store can be tried; whichever store
        // is set decides which branch SavePixelsInternal and the loader take.
        try
        {
            m_intBuffer = ArrayAllocator.amud(pixelCount, false);
        }
        catch (OutOfMemoryException)
        {
        }
        catch (OverflowException)
        {
        }

        if (m_intBuffer == null)
        {
            // This product is checked; if it overflows, the allocation fails and the disk stream
            // is used.
            try
            {
                m_byteBuffer = ArrayAllocator.amub(checked(pixelCount * 4), false);
            }
            catch (OutOfMemoryException)
            {
            }
            catch (OverflowException)
            {
            }

            if (m_byteBuffer == null)
            {
                DataStreamContainer = ZenviNor.Cache.fndy(longPixelCount * 4L);
            }
        }
    }

    /// <summary>
    /// Reads pixels back from the owner's store; it reports no raw data and serves ARGB pixels
    /// through LoadPartialArgb32Pixels.
    /// </summary>
    private sealed class PixelRowLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
    {
        private readonly MemoryRasterImage2 m_owner;

        public PixelRowLoader(MemoryRasterImage2 owner)
        {
            m_owner = owner;
        }

        public bool IsRawDataAvailable
        {
            get
            {
                return false;
            }
        }

        public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
        {
            // The int pixel count can wrap negative and the long byte count can pass int.MaxValue;
            // either sends the request through the strip loop.
            int pixelCount = rectangle.Width * rectangle.Height;
            long byteCount = (long)rectangle.Width * rectangle.Height * 4L;
            int partCount = Math.Min(4, rectangle.Height);
            int height = rectangle.Height;
            int width = rectangle.Width;
            int partHeight = height;
            bool split = false;
            List<Rectangle> parts = new List<Rectangle>();

            // Each pass doubles the strip count, capped at the height, and recomputes one strip's
            // size; for 40000x20000, which is 3.2 billion bytes, the first pass gives 8 strips of
            // 2500 rows at 400,000,000 bytes each.
            while (pixelCount < 0 || byteCount > int.MaxValue)
            {
                split = true;
                partCount *= 2;
                partCount = Math.Min(partCount, height);
                partHeight = height / partCount;
                pixelCount = width * partHeight;
                byteCount = (long)width * partHeight * 4L;
            }

            if (split)
            {
                for (int i = 0; i < partCount; i++)
                {
                    parts.Add(new Rectangle(rectangle.X, rectangle.Y + i * partHeight, width, partHeight));
                }

                // Rows left over by the integer division form one extra strip; a height of 20001
                // split 8 ways gives 8 strips of 2500 rows and one of 1 row.
                int rest = height - partHeight * partCount;
                if (rest > 0)
                {
                    parts.Add(new Rectangle(rectangle.X, rectangle.Y + partHeight * partCount, width, rest));
                }
            }
            else
            {
                parts.Add(rectangle);
            }

            // Strips are loaded top to bottom and each is passed on separately, so the loader sees
            // several calls for one large request.
            foreach (Rectangle part in parts)
            {
                LoadPart(part, loader);
            }
        }

        private void LoadPart(Rectangle rectangle, IPartialArgb32PixelLoader loader)
        {
            int pixelCount = rectangle.Width * rectangle.Height;
            int left = rectangle.Left;
            int right = rectangle.Right;
            int top = rectangle.Top;
            int bottom = rectangle.Bottom;
            int rectHeight = rectangle.Height;
            int rectWidth = rectangle.Width;

            // The limit applies only when GetMaxPixelCount returns a positive value; zero or less
            // means no limit here.
            if (PixelBufferFactory.GetMaxPixelCount() > 0 && pixelCount > PixelBufferFactory.GetMaxPixelCount())
            {
                throw new OutOfMemoryException();
            }

            int[] pixels = new int[pixelCount];

            // These branches mirror SavePixelsInternal: the same store order, the same offsets,
            // and big-endian decoding for the byte and stream stores.
            if (left == 0 && right == m_owner.m_width)
            {
                if (m_owner.m_intBuffer != null)
                {
                    Array.Copy(m_owner.m_intBuffer, top * right, pixels, 0, right * rectHeight);
                }
                else if (m_owner.m_byteBuffer != null)
                {
                    int count = right * rectHeight;
                    int offset = top * right * 4;
                    for (int i = 0; i < count; i++)
                    {
                        pixels[i] = EndianBitConverter2.ReadInt32BigEndian(m_owner.m_byteBuffer, offset);
                        offset += 4;
                    }
                }
                else
                {
                    int remaining = right * rectHeight * 4;
                    byte[] buffer = ArrayAllocator.amub(remaining, false);
                    int chunkSize = buffer.Length / 4 * 4;
                    if (chunkSize == 0)
                    {
                        throw new OutOfMemoryException(ResourceStrings2.GetString(-923460726));
                    }

                    long position = (long)top * right * 4L;
                    int pixelIndex = 0;
                    while (remaining > 0)
                    {
                        int count = Math.Min(remaining, chunkSize);
                        m_owner.DataStreamContainer.Seek(position, SeekOrigin.Begin);
                        // A short read means the stream holds fewer bytes than the image needs,
                        // and it is reported as an image error instead of returning partial
                        // pixels.
                        if (m_owner.DataStreamContainer.Read(buffer, 0, count) != count)
                        {
                            throw new ImageException(ResourceStrings2.GetString(-923460779));
                        }

                        position += count;
                        remaining -= count;
                        for (int i = 0; i < count; i += 4)
                        {
                            pixels[pixelIndex++] = EndianBitConverter2.ReadInt32BigEndian(buffer, i);
                        }
                    }
                }
            }
            else if (m_owner.m_intBuffer != null)
            {
                int sourceIndex = top * m_owner.m_width + left;
                for (int row = 0; row < rectHeight; row++)
                {
                    Array.Copy(m_owner.m_intBuffer, sourceIndex, pixels, row * rectWidth, rectWidth);
                    sourceIndex += m_owner.m_width;
                }
            }
            else if (m_owner.m_byteBuffer != null)
            {
                int pixelIndex = 0;
                for (int row = 0; row < rectHeight; row++)
                {
                    int offset = ((top + row) * m_owner.m_width + left) * 4;
                    for (int col = 0; col < rectWidth; col++)
                    {
                        pixels[pixelIndex++] = EndianBitConverter2.ReadInt32BigEndian(m_owner.m_byteBuffer, offset);
                        offset += 4;
                    }
                }
            }
            else
            {
                int rowBytes = rectWidth * 4;
                byte[] buffer = ArrayAllocator.amub(rowBytes, false);
                int chunkSize = buffer.Length / 4 * 4;
                if (chunkSize == 0)
                {
                    throw new OutOfMemoryException(ResourceStrings2.GetString(-923460726));
                }

                int pixelIndex = 0;
                for (int row = 0; row < rectHeight; row++)
                {
                    long position = ((long)(top + row) * m_owner.m_width + left) * 4L;
                    int remaining = rowBytes;
                    while (remaining > 0)
                    {
                        int count = Math.Min(remaining, chunkSize);
                        m_owner.DataStreamContainer.Seek(position, SeekOrigin.Begin);
                        if (m_owner.DataStreamContainer.Read(buffer, 0, count) != count)
                        {
                            throw new ImageException(ResourceStrings2.GetString(-923460779));
                        }

                        position += count;
                        remaining -= count;
                        for (int i = 0; i < count; i += 4)
                        {
                            pixels[pixelIndex++] = EndianBitConverter2.ReadInt32BigEndian(buffer, i);
                        }
                    }
                }
            }

            // With a palette set, every pixel is replaced by the palette color nearest to it
            // before the loader sees it.
            if (m_owner.Palette != null)
            {
                ApplyPalette(pixels);
            }

            // The loader gets the part's own rectangle along with its top-left and exclusive
            // bottom-right corners.
            loader.Process(rectangle, pixels, rectangle.Location, new Point(right, bottom));
        }

        private void ApplyPalette(int[] pixels)
        {
            IColorPalette palette = m_owner.Palette;
            // CachedColorPalette answers the nearest-index lookups, while the final color is read
            // from the original palette.
            CachedColorPalette cachedPalette = new CachedColorPalette(palette);
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = palette.GetArgb32Color(cachedPalette.GetNearestColorIndex(pixels[i]));
            }
        }
    }
}
