/*
 * Draws a bitmap onto a device context's target bitmap under a ternary raster operation.
 * DrawRaster handles a few operations as direct fills or a plain blit. For every other operation
 * it converts the source to 32bpp ARGB and locks the target bitmap, then builds a scale-and-offset
 * matrix from the source rectangle to the destination bounds. It then walks pixels, combining
 * source, destination and pattern through TernaryRasterOps.ApplyRasterOp, and copies the result
 * back. The remaining types are a render-state holder, a big-endian stream reader, an offset
 * cursor over a byte array, a bounded drawing operation and a start/end pair built from one or two
 * coded values.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal abstract class BitmapRenderer2 : RasterOperationRenderer
{
    internal void DrawRaster(RasterOperation operation, RasterImage3 image, IntRectangle sourceRect, IntRectangle destRect, bool flag, RenderBridge bridge, DeviceContext2 context)
    {
        // Worked out before any early return so the per-pixel path knows whether to produce
        // pattern colours at all.
        bool usesPattern = RasterOpCodes.UsesPattern(operation);
        DisposableResource brush = context.GetSelectedBrush();
        // With no brush selected, the background colour becomes a solid brush, so PATCOPY and
        // pattern operations always have one to use.
        if (brush == null)
        {
            brush = new PathAdapter(context.GetBackgroundColor());
        }
        // A solid PathAdapter gives one colour for every pixel; any other brush is rendered into a
        // pattern bitmap further down.
        bool isPathBrush = brush is PathAdapter;
        switch (operation)
        {
            case RasterOperation.D:
                return;
            case RasterOperation.BLACKNESS:
                bridge.Resize(new PathAdapter(Color2.fghq()), (FloatRect)destRect);
                return;
        }

        switch (operation)
        {
            case RasterOperation.PATCOPY:
                bridge.Resize(brush, (FloatRect)destRect);
                return;
            case RasterOperation.WHITENESS:
                bridge.Resize(new PathAdapter(Color2.fgmq()), (FloatRect)destRect);
                return;
            // SRCCOPY needs no per-pixel combination, so the bridge blits the image straight in
            // after the source rectangle is clipped to the image's own bounds.
            case RasterOperation.SRCCOPY:
                {
                    // The bridge's source setting is captured here and put back once the blit is
                    // done.
                    IntHolder2 savedSource = bridge.GetSource();
                    sourceRect = RasterOperations.Intersect(sourceRect, new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()));
                    GraphicsState2 attributes = new GraphicsState2();
                    try
                    {
                        attributes.SetData(WrapMode2.TileFlipXY);
                        bridge.SetShader(HintMode.SourceOver);
                        bridge.SetBounds(Clip.HighQuality);
                        bridge.Blit(image, destRect, (float)sourceRect.GetLeft(), (float)sourceRect.GetTop(), (float)sourceRect.GetWidth(), (float)sourceRect.GetHeight(), UnitKind.Pixel, attributes);
                    }
                    finally
                    {
                        ((IDisposable)attributes)?.Dispose();
                    }
                    bridge.SetSource(savedSource);
                    return;
                }
        }

        // The clip region is set up once here with the bridge's target and is then tested for
        // every target pixel inside the loop.
        StoreHandle clipRegion = bridge.GetPen();
        clipRegion.Apply(bridge.GetTarget());
        RasterImage3 sourceImage = null;
        // A non-ARGB image is redrawn into a new ARGB bitmap the size of sourceRect, so its pixel
        // (0,0) matches the corner of sourceRect; an ARGB image is read in place.
        if (image.GetHandle() != PixelFormat3.Format32bppArgb)
        {
            IntRectangle visible = RasterOperations.Intersect(sourceRect, new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()));
            sourceImage = new RasterImage3(sourceRect.GetWidth(), sourceRect.GetHeight(), PixelFormat3.Format32bppArgb);
            RenderBridge converter = RenderBridge.FromHandle(sourceImage);
            try
            {
                GraphicsState2 attributes = new GraphicsState2();
                try
                {
                    attributes.SetData(WrapMode2.TileFlipXY);
                    converter.Blit(image, new IntRectangle(0, 0, sourceRect.GetWidth(), sourceRect.GetHeight()), visible.GetLeft(), visible.GetTop(), visible.GetWidth(), visible.GetHeight(), UnitKind.Pixel, attributes);
                }
                finally
                {
                    ((IDisposable)attributes)?.Dispose();
                }
            }
            finally
            {
                ((IDisposable)converter)?.Dispose();
            }
        }
        else
        {
            sourceImage = image;
        }
        // destBounds are the destination after the context's combined transform; visibleBounds
        // trims them to the target bitmap, and their edges clamp target coordinates later.
        FloatRect destBounds = ComputeTransformedBounds(destRect, context, bridge);
        FloatRect visibleBounds = FloatRect.Intersect(destBounds, new FloatRect(0f, 0f, context.GetPrimaryFont().GetWidth(), context.GetPrimaryFont().GetHeight()));
        // The target is locked read-write for the whole operation; its pixels are copied into
        // managed arrays, edited there, and copied back before unlocking.
        IndexRecord2 targetData = context.GetPrimaryFont().LockBits(new IntRectangle(0, 0, context.GetPrimaryFont().GetWidth(), context.GetPrimaryFont().GetHeight()), LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
        int sourceWidth = sourceRect.GetWidth();
        int sourceHeight = sourceRect.GetHeight();
        IndexRecord2 sourceData = null;
        int[] sourcePixels;
        if (sourceImage != null)
        {
            int imageWidth = sourceImage.GetWidth();
            int imageHeight = sourceImage.GetHeight();
            sourceData = sourceImage.LockBits(new IntRectangle(0, 0, imageWidth, imageHeight), LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
            IntPtr map = sourceData.Handle();
            int[] imagePixels = new int[imageWidth * imageHeight];
            Marshal.Copy(map, imagePixels, 0, imagePixels.Length);
            // For the caller's own image, only the sourceRect rows are copied out, and areas
            // outside the image stay zero. Example: image width 100, sourceRect left 10, top 5,
            // width 20; row 5 copies imagePixels[510..529] to sourcePixels[0..19].
            if (sourceImage == image)
            {
                IntRectangle visibleSource = RasterOperations.Intersect(sourceRect, new IntRectangle(0, 0, imageWidth, imageHeight));
                sourcePixels = new int[sourceWidth * sourceHeight];
                for (int y = visibleSource.GetTop(); y < visibleSource.GetTop() + visibleSource.GetHeight(); y++)
                {
                    Array.Copy(imagePixels, y * imageWidth + visibleSource.GetLeft(), sourcePixels, (y - sourceRect.GetTop()) * sourceWidth + visibleSource.GetLeft() - sourceRect.GetLeft(), visibleSource.GetWidth());
                }
            }
            else
            {
                // The converted bitmap already has sourceRect's size, so its whole pixel array
                // serves as the source and its size replaces sourceRect's.
                sourceWidth = imageWidth;
                sourceHeight = imageHeight;
                sourcePixels = imagePixels;
            }
        }
        else
        {
            sourcePixels = null;
        }
        IntPtr scan = targetData.Handle();
        // FirstIndex times SecondIndex sizes the buffer, and FirstIndex is also the row stride
        // used to build targetIndex.
        int[] originalPixels = new int[targetData.FirstIndex() * targetData.SecondIndex()];
        int[] patternPixels = new int[0];
        Marshal.Copy(scan, originalPixels, 0, originalPixels.Length);
        // resultPixels starts as an exact copy, so any difference from originalPixels means that
        // target pixel has already been written during this call.
        int[] resultPixels = (int[])originalPixels.Clone();
        // A non-solid brush is painted into a bitmap the size of the source, so a pattern pixel
        // can be read with the same index as the source pixel.
        if (usesPattern && !isPathBrush)
        {
            RasterImage3 patternImage = new RasterImage3(sourceWidth, sourceHeight, PixelFormat3.Format32bppArgb);
            RenderBridge patternBridge = RenderBridge.FromHandle(patternImage);
            try
            {
                patternBridge.Resize(brush, (FloatRect)new IntRectangle(0, 0, sourceWidth, sourceHeight));
            }
            finally
            {
                ((IDisposable)patternBridge)?.Dispose();
            }
            IndexRecord2 patternData = patternImage.LockBits(new IntRectangle(0, 0, sourceWidth, sourceHeight), LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
            patternPixels = new int[patternData.FirstIndex() * patternData.SecondIndex()];
            Marshal.Copy(patternData.Handle(), patternPixels, 0, patternPixels.Length);
            patternImage.UnlockBits(patternData);
            ((IDisposable)patternImage)?.Dispose();
        }
        // The matrix maps source pixels onto destBounds. Example: source width 10, destBounds
        // width 40 at x 100 gives scaleX 4, so source column 3 maps to 112, and the inverse maps
        // 112 back to 3.
        float scaleX = destBounds.GetWidth() / sourceWidth;
        float shearY = 0f;
        float shearX = 0f;
        float scaleY = destBounds.GetHeight() / sourceHeight;
        float offsetX = destBounds.GetLocation().GetX();
        float offsetY = destBounds.GetLocation().GetY();
        AffineMatrix8 transform = new AffineMatrix8(scaleX, shearY, shearX, scaleY, offsetX, offsetY);
        AffineMatrix8 inverse = transform.Clone();
        inverse.Invert();
        float[] forward = transform.ToArray();
        float[] backward = inverse.ToArray();
        int targetHeight = context.GetPrimaryFont().GetHeight();
        int targetWidth = context.GetPrimaryFont().GetWidth();
        float top = visibleBounds.GetY();
        float left = visibleBounds.GetX();
        float right = visibleBounds.GetRight();
        float bottom = visibleBounds.GetBottom();
        float visibleHeight = visibleBounds.GetHeight();
        float visibleWidth = visibleBounds.GetWidth();
        Color2 background = context.GetBackgroundColor();
        uint backgroundArgb = (uint)background.fgnh();
        // Each axis walks the larger of the visible and source extents. When enlarging, it steps
        // target rows and maps them back, so every target row gets a value. Otherwise it steps
        // source rows and maps them forward, so several may land on one target row.
        for (int row = 0; row < Math.Max(visibleHeight, (float)sourceHeight); row++)
        {
            int targetY;
            int sourceY;
            if (visibleHeight > sourceHeight)
            {
                if (row >= targetHeight)
                {
                    continue;
                }
                targetY = (int)Math.Round(row + top);
                // The shear terms are zero, so only the y input affects the y output and the x
                // argument can be 0.
                sourceY = (int)Math.Round(TransformPoint(0f, targetY, backward)[1]);
            }
            else
            {
                if (row >= sourceHeight)
                {
                    continue;
                }
                sourceY = row;
                targetY = (int)Math.Round(TransformPoint(0f, sourceY, forward)[1]);
            }
            for (int column = 0; column < Math.Max(visibleWidth, (float)sourceWidth); column++)
            {
                int targetX;
                int sourceX;
                if (visibleWidth > sourceWidth)
                {
                    if (column >= targetWidth)
                    {
                        continue;
                    }
                    targetX = (int)Math.Round(column + left);
                    sourceX = (int)Math.Round(TransformPoint(targetX, 0f, backward)[0]);
                }
                else
                {
                    if (column >= sourceWidth)
                    {
                        continue;
                    }
                    sourceX = column;
                    targetX = (int)Math.Round(TransformPoint(sourceX, 0f, forward)[0]);
                }
                // Pixels outside the clip region are left untouched.
                if (!clipRegion.Intersects(targetX, targetY))
                {
                    continue;
                }
                // Rounding through the matrix can step one past the last pixel, so both
                // coordinates are clamped to the source size and the visible right and bottom
                // edges.
                sourceX = Math.Min(sourceX, sourceWidth - 1);
                sourceY = Math.Min(sourceY, sourceHeight - 1);
                targetX = (int)Math.Min(targetX, right - 1f);
                targetY = (int)Math.Min(targetY, bottom - 1f);
                int index = sourceY * sourceWidth + sourceX;
                uint sourceColor = InterpolateSourcePixel(operation, context, visibleBounds, sourceWidth, targetX, backward, index, sourceX, sourceY, sourceHeight, targetY, sourcePixels);
                uint patternColor;
                // Operations that ignore the pattern still get a fixed opaque-black pattern value
                // to pass to ApplyRasterOp.
                if (!usesPattern)
                {
                    patternColor = 0xFF000000u;
                }
                else if (!isPathBrush)
                {
                    patternColor = (uint)patternPixels[index];
                }
                else
                {
                    Color2 brushColor = (brush as PathAdapter).GetPath();
                    patternColor = (uint)brushColor.fgnh();
                }
                int targetIndex = targetY * targetData.FirstIndex() + targetX;
                // A target index outside the locked buffer is skipped, since it would otherwise
                // read or write past the array.
                if (targetIndex >= originalPixels.Length || targetIndex < 0)
                {
                    continue;
                }
                uint destColor = (uint)originalPixels[targetIndex];
                byte alpha = (byte)(destColor >> 24);
                // A partly transparent destination pixel is first blended with the context
                // background colour by its alpha; fully transparent and fully opaque pixels are
                // used as they are.
                if (alpha > 0 && alpha < 255)
                {
                    destColor = TextLayout2.BlendColors(destColor, backgroundArgb, alpha);
                }
                uint result = TernaryRasterOps.ApplyRasterOp(sourceColor, destColor, patternColor, operation);
                // When a second source pixel lands on an already written target pixel, each
                // channel is averaged with the earlier result. Example: earlier red 200, new red
                // 101 gives 150.5, stored as 150.
                if (resultPixels[targetIndex] != originalPixels[targetIndex])
                {
                    int previous = resultPixels[targetIndex];
                    byte a = (byte)(((byte)(previous >> 24) + (byte)(result >> 24)) / 2f);
                    byte r = (byte)(((byte)(previous >> 16) + (byte)(result >> 16)) / 2f);
                    byte g = (byte)(((byte)(previous >> 8) + (byte)(result >> 8)) / 2f);
                    byte b = (byte)(((byte)previous + (byte)result) / 2f);
                    uint averaged = ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b;
                    resultPixels[targetIndex] = (int)averaged;
                }
                else
                {
                    resultPixels[targetIndex] = (int)result;
                }
            }
        }
        // The whole result buffer goes back to the target in one copy, then the target is
        // unlocked.
        Marshal.Copy(resultPixels, 0, scan, resultPixels.Length);
        context.GetPrimaryFont().UnlockBits(targetData);
        // The source is unlocked in every case, but only the converted copy is disposed, because
        // the caller owns the original image.
        if (sourceImage != null)
        {
            sourceImage.UnlockBits(sourceData);
            if (sourceImage != image)
            {
                ((IDisposable)sourceImage)?.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns opaque black when there is no source data. Otherwise it starts from the pixel at
    /// index. For SRCCOPY with a dimension larger than the source, it blends toward the
    /// neighbouring pixel on the side the exact back-mapped position falls.
    /// </summary>
    private static uint InterpolateSourcePixel(RasterOperation operation, DeviceContext2 context, FloatRect bounds, int sourceWidth, int targetX, float[] matrix, int index, int sourceX, int sourceY, int sourceHeight, int targetY, int[] pixels)
    {
        if (pixels == null)
        {
            return 0xFF000000u;
        }
        uint color = (uint)pixels[index];
        if (operation == RasterOperation.SRCCOPY)
        {
            if (bounds.GetWidth() > sourceWidth)
            {
                float mappedX = TransformPoint(targetX, 0f, matrix)[0];
                // The weight is the fractional distance from the rounded source pixel. Example:
                // mappedX 3.3 and sourceX 3 give 0.3, so the result is 70% of this pixel and 30%
                // of its right neighbour.
                float weight = Math.Abs(mappedX - sourceX);
                if (mappedX > sourceX)
                {
                    color = BlendNeighbour(color, pixels, sourceY * sourceWidth + sourceX + 1, weight);
                }
                else if (mappedX < sourceX)
                {
                    color = BlendNeighbour(color, pixels, sourceY * sourceWidth + sourceX - 1, weight);
                }
            }
            else if (bounds.GetWidth() < sourceWidth)
            {
                context.GetStretchMode();
            }
            if (bounds.GetHeight() > sourceHeight)
            {
                float mappedY = TransformPoint(0f, targetY, matrix)[1];
                float weight = Math.Abs(mappedY - sourceY);
                if (mappedY > sourceY)
                {
                    color = BlendNeighbour(color, pixels, (sourceY + 1) * sourceWidth + sourceX, weight);
                }
                else if (mappedY < sourceY)
                {
                    color = BlendNeighbour(color, pixels, (sourceY - 1) * sourceWidth + sourceX, weight);
                }
            }
        }
        return color;
    }

    /// <summary>
    /// Linearly mixes the red, green and blue of color with the pixel at neighbourIndex, keeping
    /// color's alpha. An index outside the array returns color unchanged. Example: red 100,
    /// neighbour red 200, weight 0.25 gives 125.
    /// </summary>
    private static uint BlendNeighbour(uint color, int[] pixels, int neighbourIndex, float weight)
    {
        if (neighbourIndex >= pixels.Length || neighbourIndex < 0)
        {
            return color;
        }
        uint neighbour = (uint)pixels[neighbourIndex];
        byte red = (byte)((byte)(color >> 16) * (1f - weight) + (byte)(neighbour >> 16) * weight);
        byte green = (byte)((byte)(color >> 8) * (1f - weight) + (byte)(neighbour >> 8) * weight);
        byte blue = (byte)((byte)color * (1f - weight) + (byte)neighbour * weight);
        return (color & 0xFF000000u) | ((uint)red << 16) | ((uint)green << 8) | blue;
    }

    /// <summary>
    /// Applies a six-element affine array to a point. Example: {4, 0, 0, 2, 100, 50} maps (3, 5) to
    /// (112, 60).
    /// </summary>
    protected internal static float[] TransformPoint(float x, float y, float[] matrix)
    {
        float resultX = matrix[0] * x + matrix[1] * y + matrix[4];
        float resultY = matrix[2] * x + matrix[3] * y + matrix[5];
        return new float[2] { resultX, resultY };
    }

    /// <summary>
    /// The rectangle becomes a region, the context's combined transform is applied to it, and the
    /// region's bounds are then measured against the bridge.
    /// </summary>
    protected internal static FloatRect ComputeTransformedBounds(IntRectangle rect, DeviceContext2 context, RenderBridge bridge)
    {
        IntRectangle bounds = rect;
        StoreHandle region = new StoreHandle(bounds);
        region.Apply(context.BuildCombinedTransform());
        RenderBridge target = bridge;
        return region.Find(target);
    }

    /// <summary>
    /// With useHeader set, the header's serialized bitmap is returned. Otherwise the context's
    /// primary bitmap is drawn into a new bitmap the size of the screen.
    /// </summary>
    protected RasterImage3 RenderToBitmap(bool useHeader, HeaderRecord header, DeviceContext2 context)
    {
        if (useHeader)
        {
            return header.Serialize();
        }

        RasterImage3 bitmap = new RasterImage3(context.GetScreenWidth(), context.GetScreenHeight());
        using (RenderBridge bridge = RenderBridge.FromHandle(bitmap))
        {
            bridge.SetShader(HintMode.Source);
            bridge.SetBounds(Clip.HighQuality);
            bridge.Blit(context.GetPrimaryFont(), new IntRectangle(0, 0, context.GetScreenWidth(), context.GetScreenHeight()));
        }

        return bitmap;
    }
}

/// <summary>
/// Holds per-state drawing values. Every field except surface starts as a fresh non-null object.
/// Setters accept any value, and getters hand back the stored references, so callers share and can
/// change the same objects.
/// </summary>
internal sealed class RenderState5
{
    private RenderSettings10 surface;

    private AffineMatrix8 clip = new AffineMatrix8();

    private StoreHandle region = new StoreHandle();

    private AffineMatrix8 transform = new AffineMatrix8();

    private StoreHandle path = new StoreHandle();

    private IntRectangle viewport = IntRectangle.Empty;

    internal RenderSettings10 GetSurface()
    {
        return surface;
    }

    internal void SetSurface(RenderSettings10 value)
    {
        surface = value;
    }

    internal StoreHandle GetPath()
    {
        return path;
    }

    internal void SetPath(StoreHandle value)
    {
        path = value;
    }

    internal IntRectangle GetViewport()
    {
        return viewport;
    }

    internal void SetViewport(IntRectangle value)
    {
        viewport = value;
    }

    internal AffineMatrix8 GetClip()
    {
        return clip;
    }

    internal void SetClip(AffineMatrix8 value)
    {
        clip = value;
    }

    public AffineMatrix8 GetTransform()
    {
        return transform;
    }

    public void SetTransform(AffineMatrix8 value)
    {
        transform = value;
    }

    internal StoreHandle GetRegion()
    {
        return region;
    }

    internal void SetRegion(StoreHandle value)
    {
        region = value;
    }
}

/// <summary>
/// Reads numbers from a stream in big-endian order, high byte first, and reads fixed-length text.
/// </summary>
internal sealed class BigEndianReader : IBinaryReader
{
    private readonly Stream stream;

    public BigEndianReader(Stream a)
    {
        stream = a;
    }

    public bool IsEndOfStream()
    {
        return false;
    }

    /// <summary>
    /// At end of stream Stream.ReadByte returns -1, which this cast turns into 255.
    /// </summary>
    public byte ReadByte()
    {
        byte result = (byte)stream.ReadByte();
        return result;
    }

    /// <summary>
    /// Two bytes, high first, give an unsigned result from 0 to 65535. Example: 0x01 0x02 gives
    /// 258.
    /// </summary>
    public int ReadShort()
    {
        byte[] array = new byte[2];
        stream.Read(array, 0, 2);
        return (array[0] << 8) + array[1];
    }

    /// <summary>
    /// Despite the name, this consumes four bytes and returns them as a big-endian int. Example: 00
    /// 00 01 00 gives 256; a first byte of 0x80 or more makes the result negative.
    /// </summary>
    public int GetPosition()
    {
        byte[] array = new byte[4];
        stream.Read(array, 0, 4);
        return (array[0] << 24) + (array[1] << 16) + (array[2] << 8) + array[3];
    }

    /// <summary>
    /// Decodes from the given array rather than the stream. A size of 2 takes bytes 2 and 3, the
    /// low half of a four-byte big-endian field; any other size takes all four.
    /// </summary>
    public int ReadInto(byte[] a, int b)
    {
        int result = 0;
        if (b == 2)
        {
            result = (a[2] << 8) + a[3];
        }
        else
        {
            result = (a[0] << 24) + (a[1] << 16) + (a[2] << 8) + a[3];
        }

        return result;
    }

    /// <summary>
    /// Decodes the bytes as ASCII and strips NUL characters, so a zero-padded fixed-length field
    /// comes back without its padding.
    /// </summary>
    public string ReadString(int a)
    {
        byte[] array = new byte[a];
        stream.Read(array, 0, a);
        return Encoding.ASCII.GetString(array, 0, array.Length).Replace("\0", string.Empty);
    }

    public byte[] ReadBytes(int a)
    {
        byte[] array = new byte[a];
        stream.Read(array, 0, a);
        return array;
    }

    /// <summary>
    /// An odd length consumes the bytes and returns null. An even length reads length/2 two-byte
    /// units and keeps the first byte of each. Example: 41 00 gives 0x41.
    /// </summary>
    public byte[] ReadWideBytes(int a)
    {
        if ((a & 1) != 0)
        {
            ReadString(a);
            return null;
        }

        a /= 2;
        byte[] array = new byte[a];
        for (int i = 0; i < a; i++)
        {
            array[i] = Convert.ToByte(ReadShort() >> 8);
        }

        return array;
    }
}

/// <summary>
/// A position inside a shared byte array. The indexer and every read are relative to offset, and
/// copies of the struct point at the same array.
/// </summary>
internal struct ByteCursor
{
    private byte[] data;

    private int offset;

    public ByteCursor(byte[] a)
    {
        data = a;
        offset = 0;
    }

    public ByteCursor(byte[] a, int b)
    {
        data = a;
        offset = b;
    }

    public int GetOffset()
    {
        return offset;
    }

    public byte[] GetData()
    {
        return data;
    }

    public byte this[int index]
    {
        get
        {
            return data[offset + index];
        }
        set
        {
            data[offset + index] = value;
        }
    }

    public byte ReadByte()
    {
        return data[offset];
    }

    public ushort ReadUInt16()
    {
        return ByteConverter2.dvap(data, offset);
    }

    public ushort ReadUInt16(int a)
    {
        return ByteConverter2.dvap(data, offset + a);
    }

    public uint ReadUInt32(int a)
    {
        return ByteConverter2.ReadUInt24(data, offset + a);
    }

    public uint ReadUInt32Swapped(int a)
    {
        return ByteConverter2.dvar(data, offset + a);
    }

    public ulong ReadUInt64(int a)
    {
        return ByteConverter2.dvas(data, offset + a);
    }

    public float ReadSingle(int a)
    {
        return ByteConverter2.dvao(data, offset + a);
    }

    /// <summary>
    /// Checks index plus offset against the array. Example: offset 10 and length 12 make 1 in range
    /// and 2 out of range.
    /// </summary>
    public bool IsOutOfRange(int a)
    {
        int num = a + offset;
        return num >= data.Length || num < 0;
    }

    /// <summary>
    /// Returns a new cursor on the same array with the offset moved. Example: offset 4 plus 3 gives
    /// a cursor at 7.
    /// </summary>
    public static ByteCursor operator +(ByteCursor a, int b)
    {
        return new ByteCursor(a.data, a.offset + b);
    }

    public void CopyTo(int a, byte[] b, int c, int g)
    {
        Array.Copy(data, offset + a, b, c, g);
    }

    public override string ToString()
    {
        // A null array is reported with length 0, so this never throws on a default cursor.
        return string.Format("Length: {0}, Offset: {1}", (data != null) ? data.Length : 0, offset);
    }
}

/// <summary>
/// Keeps a rectangle and, when rendered, passes the given brush and that rectangle, converted, to
/// the bridge's Rotate call.
/// </summary>
internal sealed class BoundedElement : DrawingOperation
{
    private ZenviNor.RectangleF bounds;

    public ZenviNor.RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.RectangleF value)
    {
        bounds = value;
    }

    protected override void Render(RasterCanvas a, RasterImage3 b, RenderBridge c, DisposableResource g)
    {
        c.Rotate(g, RectangleConverter2.ConvertRectangleF(bounds));
    }
}

/// <summary>
/// For code 2 the definition is a list: one entry gives a single object used as both start and end,
/// and otherwise the first two entries are used and the rest are ignored. Any other code converts
/// the whole value once and uses it for both ends.
/// </summary>
internal sealed class EndpointPair2 : TypedWrapper
{
    private WeightedOwner start;

    private WeightedOwner end;

    private EndpointPair2(CodedValue a)
        : base(a)
    {
        if (a.GetCode() != 2)
        {
            end = (start = CssLength.FromValue((UnsupportedRecordBase)(object)a));
            return;
        }

        NodeList list = (NodeList)GetDefinition();
        if (list.GetCount() == 1)
        {
            WeightedOwner point;
            start = (point = CssLength.FromValue((UnsupportedRecordBase)list[0]));
            end = point;
        }
        else
        {
            start = CssLength.FromValue((UnsupportedRecordBase)list[0]);
            end = CssLength.FromValue((UnsupportedRecordBase)list[1]);
        }
    }

    internal static EndpointPair2 Create(CodedValue a)
    {
        return new EndpointPair2(a);
    }

    public WeightedOwner GetEnd()
    {
        return end;
    }

    public WeightedOwner GetStart()
    {
        return start;
    }
}
