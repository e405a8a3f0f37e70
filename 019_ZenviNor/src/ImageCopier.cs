/*
 * Copies rectangles of 32-bit pixels between int arrays and a raster image. The image keeps its
 * pixels either in an in-memory int list or in a data stream at 4 bytes per pixel, laid out row by
 * row at the image width. FindSplitTile cuts a large rectangle into horizontal bands small enough
 * for int-sized buffers and hands each band to ProcessTile, stopping at the first failure.
 * SplitterAdapter exposes that splitting through the region-drawing interfaces. Failures travel as
 * CopyException values, which throw either when they are created or later through Throw, depending
 * on throwImmediately.
 */
using System;
using System.Collections.Generic;
using Rectangle = ZenviNor.Rectangle;
using SeekOrigin = ZenviNor.SeekOrigin;
using IColorPalette = ZenviNor.IColorPalette;

internal sealed partial class ImageCopier
{
    /// <summary>
    /// Passed to every CopyException this class creates; when true, a failed read throws at once
    /// instead of being returned.
    /// </summary>
    private readonly bool throwImmediately;
    private readonly RasterPixelStore image;

    public ImageCopier(bool throwImmediately, RasterPixelStore image)
    {
        this.throwImmediately = throwImmediately;
        this.image = image;
    }

    public IBoundsHandler CreateSplitter()
    {
        return new SplitterAdapter(this);
    }

    public CopyException FindSplitTile(Rectangle a, IRegionFiller source)
    {
        CopyException failure = null;
        // A negative pixel count means Width * Height overflowed int; the byte count is checked
        // against int.MaxValue because each pixel takes 4 bytes.
        int pixelCount = a.Width * a.Height;
        long byteCount = (long)a.Width * (long)a.Height * 4L;
        // Used only once splitting starts: the first loop pass doubles it, so bands start at 8, or
        // at the height when the rectangle is shorter.
        int parts = Math.Min(4, a.Height);
        int height = a.Height;
        int width = a.Width;
        int partHeight = height;
        bool split = false;
        List<Rectangle> tiles = new List<Rectangle>();
        // Example: a 40000 x 20000 rectangle needs 3,200,000,000 bytes, so one pass gives 8 bands
        // of 2500 rows at 400,000,000 bytes each.
        while (pixelCount < 0 || byteCount > 2147483647L)
        {
            split = true;
            parts *= 2;
            parts = Math.Min(parts, height);
            partHeight = height / parts;
            pixelCount = width * partHeight;
            byteCount = (long)width * (long)partHeight * 4L;
        }
        if (split)
        {
            for (int i = 0; i < parts; i++)
            {
                Rectangle part = new Rectangle(a.X, a.Y + i * partHeight, width, partHeight);
                tiles.Add(part);
            }
            // Rows left over by the integer division go into one extra band at the bottom; e.g.
            // height 20001 split into 8 bands of 2500 leaves 1 row.
            int rest = height - partHeight * parts;
            if (rest > 0)
            {
                Rectangle last = new Rectangle(a.X, a.Y + partHeight * parts, width, rest);
                tiles.Add(last);
            }
        }
        else
        {
            tiles.Add(a);
        }
        foreach (Rectangle tile in tiles)
        {
            failure = ProcessTile(tile, source);
            if (failure != null)
            {
                break;
            }
        }
        return failure;
    }

    public void CopyPixels(Rectangle a, int[] block)
    {
        // Clips against the image size; block rows are then read as tightly packed rows of the
        // clipped width.
        a = CadRasterImage2.ClipRectangle(a, block, image.GetWidth(), image.GetHeight());
        int left = a.Left;
        int top = a.Top;
        int width = a.Width;
        int height = a.Height;
        // Full-width rows are contiguous in the image, so the whole block goes in one copy
        // starting at row top.
        if (left == 0 && a.Right == image.GetWidth())
        {
            if (image.GetPixels() != null)
            {
                long count = (long)width * (long)height;
                long start = (long)top * (long)width;
                MemoryUtility.CopyList<int>((IList<int>)block, 0L, (IList<int>)image.GetPixels(), start, count);
            }
            else
            {
                // This is a byte count for the stream, at 4 bytes per pixel; WritePixels places it
                // at byte top * width * 4.
                int count = width * height * 4;
                WritePixels(block, count, top, width);
            }
            return;
        }
        if (image.GetPixels() != null)
        {
            // For partial-width rows, each row is copied separately: the target offset advances by
            // a full image row, while the source advances by the rectangle width.
            long offset = (long)top * (long)image.GetWidth() + left;
            for (int i = 0; i < height; i++)
            {
                MemoryUtility.CopyList<int>((IList<int>)block, (long)i * (long)width, (IList<int>)image.GetPixels(), offset, (long)width);
                offset += image.GetWidth();
            }
        }
        else
        {
            WriteRows(block, left, top, width, height);
        }
    }

    private static void ReduceToPalette(int[] block, IColorPalette palette)
    {
        // Replaces each pixel in place with the palette colour that the adapter finds nearest to
        // it.
        ColorPaletteAdapter adapter = new ColorPaletteAdapter(palette);
        int i = 0;
        for (int length = block.Length; i < length; i++)
        {
            block[i] = palette.GetArgb32Color(adapter.GetNearestColorIndex(block[i]));
        }
    }

    private void WritePixels(int[] block, int count, int y, int width)
    {
        // Stream writes go through a buffer of at most 1 MiB; e.g. 3,000,000 bytes are written as
        // 1,048,576 + 1,048,576 + 902,848.
        byte[] buffer = new byte[Math.Min(1048576, count)];
        long position = (long)y * (long)width * 4L;
        image.DataStreamContainer.Seek(position, SeekOrigin.Begin);
        int offset = 0;
        while (count > 0)
        {
            int chunk = Math.Min(1048576, count);
            // Buffer.BlockCopy counts bytes, so offset and chunk are byte positions within the int
            // array.
            Buffer.BlockCopy(block, offset, buffer, 0, chunk);
            image.DataStreamContainer.Write(buffer, 0, chunk);
            offset += chunk;
            count -= chunk;
        }
    }

    private void WriteRows(int[] block, int x, int y, int width, int height)
    {
        byte[] buffer = new byte[width * 4];
        int i = 0;
        while (i < height)
        {
            Buffer.BlockCopy(block, i * width * 4, buffer, 0, buffer.Length);
            // Byte position of row y + i at column x in an image stored at 4 bytes per pixel.
            long position = ((long)(y + i) * (long)image.GetWidth() + x) * 4L;
            image.DataStreamContainer.Seek(position, SeekOrigin.Begin);
            image.DataStreamContainer.Write(buffer, 0, buffer.Length);
            i++;
        }
    }

    private void ReadPixels(int[] block, int count, int y, int width, ref CopyException failure)
    {
        byte[] buffer = new byte[Math.Min(1048576, count)];
        long position = (long)y * (long)width * 4L;
        image.DataStreamContainer.Seek(position, SeekOrigin.Begin);
        int offset = 0;
        while (count > 0)
        {
            int chunk = Math.Min(1048576, count);
            // A short read records an image error and stops, and ints already copied into block
            // stay there; with throwImmediately set, the CopyException constructor throws here.
            if (image.DataStreamContainer.Read(buffer, 0, chunk) != chunk)
            {
                failure = new CopyException(ResourceStrings2.GetString(-923460779), CopyException.ErrorKind.ImageError, throwImmediately);
                break;
            }
            Buffer.BlockCopy(buffer, 0, block, offset, chunk);
            offset += chunk;
            count -= chunk;
        }
    }

    private void ReadRows(int[] block, int x, int y, int width, int height, ref CopyException failure)
    {
        byte[] buffer = new byte[width * 4];
        for (int i = 0; i < height; i++)
        {
            long position = ((long)(y + i) * (long)image.GetWidth() + x) * 4L;
            image.DataStreamContainer.Seek(position, SeekOrigin.Begin);
            if (image.DataStreamContainer.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                failure = new CopyException(ResourceStrings2.GetString(-923460779), CopyException.ErrorKind.ImageError, throwImmediately);
                break;
            }
            Buffer.BlockCopy(buffer, 0, block, i * width * 4, buffer.Length);
        }
    }

    /// <summary>
    /// Adapts FindSplitTile to the region interfaces. Only Draw is supported, and it turns any
    /// returned failure into an exception; the region and render members throw
    /// NotSupportedException.
    /// </summary>
    private sealed class SplitterAdapter : IBoundsHandler, IRegionRenderer
    {
        private readonly ImageCopier owner;

        public SplitterAdapter(ImageCopier owner)
        {
            this.owner = owner;
        }

        public bool GetIsEmpty()
        {
            return false;
        }

        public RenderOptions6 GetRegion()
        {
            throw new NotSupportedException();
        }

        public void Draw(Rectangle area, IRegionFiller filler)
        {
            CopyException failure = owner.FindSplitTile(area, filler);
            if (failure != null)
                failure.Throw();
        }

        public void Render(Rectangle area, RenderOptions6 options, IRenderOptions2 renderOptions)
        {
            throw new NotSupportedException();
        }
    }

    public sealed partial class CopyException
    {
        private readonly string message;

        private readonly ErrorKind kind;

        /// <summary>
        /// This is not a System.Exception: it stores the message and kind, and throws only when
        /// toThrow is set or when Throw is called later.
        /// </summary>
        public CopyException(string msg, ErrorKind kind, bool toThrow)
        {
            this.message = msg;
            this.kind = kind;
            if (toThrow)
            {
                this.Throw();
            }
        }

        public void Throw()
        {
            // ImageError maps to ImageException; every other kind is raised as
            // OutOfMemoryException.
            if (this.kind == ErrorKind.ImageError)
            {
                throw new ZenviNor.CadExceptions.ImageException(this.message);
            }
            else
            {
                throw new OutOfMemoryException(this.message);
            }
        }
    }
}
