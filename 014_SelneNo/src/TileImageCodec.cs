/*
 * Processes a raster image in horizontal bands of TileRows full-width rows. It converts each
 * band's ARGB pixels into integer Y, U and V planes scaled by 1000, plus a separate alpha plane.
 * EnumerateTiles loads bands top to bottom and yields the Y plane. A caller replaces that plane
 * with WriteYPlane, which rebuilds ARGB from it and the stored U, V and alpha planes. The result
 * is written back to the rectangle of the last loaded band, so it must be called before the next
 * load. Rows below the last full band are never visited.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;

internal sealed class TileImageCodec
{
    internal readonly int TileRows;
    internal RasterImage Image;
    private Rectangle tileRect;
    private int width;
    private int height;
    private int[,] yPlane = new int[0, 0];
    private int[,] uPlane = new int[0, 0];
    private int[,] vPlane = new int[0, 0];
    private byte[,] alphaPlane = new byte[0, 0];

    internal TileImageCodec(RasterImage image)
    {
        Image = image;
        image.CacheData();

        int minHeight = OrderedDitherer.GetLevelCount();
        // Construction fails if the image is narrower or shorter than the ditherer level count, or
        // shorter than one band.
        TileRows = Math.Max(ComputeTileRows(), minHeight);

        if (GetWidth() < minHeight || GetHeight() < minHeight || TileRows > GetHeight())
        {
            throw new DigitalSignatureException(StringDecoder.DecodeString(312929383));
        }
        InitializeBuffers();
    }

    internal static readonly float Scale = 1000.0f;
    internal static readonly int ScaleInt = (int)Scale;
    private static readonly float ScaleSquared = Scale * Scale;

    internal int[,] GetYPlane()
    {
        return yPlane;
    }

    /// <summary>
    /// Integer division: a height of 100 with 16-row bands gives 6 bands, and the last 4 rows are
    /// not counted.
    /// </summary>
    internal int GetTileCount()
    {
        return GetHeight() / TileRows;
    }

    internal int GetWidth()
    {
        if (width == 0)
        {
            width = Image.Width;
        }
        return width;
    }

    internal int GetHeight()
    {
        if (height == 0)
        {
            height = Image.Height;
        }
        return height;
    }

    internal IEnumerable<int[,]> EnumerateTiles()
    {
        tileRect = new Rectangle(0, 0, GetWidth(), TileRows);
        for (int i = 0; i + TileRows <= GetHeight(); i += TileRows)
        {
            LoadTile(i);
            // The yielded array is the live buffer that the next LoadTile overwrites.
            yield return yPlane;
        }
    }

    internal void LoadTile(int startY)
    {
        tileRect.Y = startY;
        int[] pixels = Image.LoadArgb32Pixels(tileRect);
        if (pixels.Length != GetWidth() * TileRows)
        {
            throw new DigitalSignatureException(StringDecoder.DecodeString(312929300));
        }

        for (int y = 0; y < TileRows; ++y)
        {
            int lineOffset = y * GetWidth();
            for (int x = 0; x < GetWidth(); ++x)
            {
                this.ArgbToYuv(pixels[x + lineOffset], out yPlane[y, x], out uPlane[y, x], out vPlane[y, x], out alphaPlane[y, x]);
            }
        }
    }

    internal void WriteYPlane(int[,] pixels)
    {
        // The replacement must have the band's exact dimensions. It becomes the buffer itself, so
        // later loads fill it.
        if (pixels.GetLength(0) != yPlane.GetLength(0) || pixels.GetLength(1) != yPlane.GetLength(1))
        {
            throw new DigitalSignatureException(StringDecoder.DecodeString(312930257));
        }
        yPlane = pixels;
        int[] encodedPixels = this.EncodePixels();
        Image.SaveArgb32Pixels(tileRect, encodedPixels);
    }

    private void InitializeBuffers()
    {
        yPlane = new int[TileRows, GetWidth()];
        uPlane = new int[TileRows, GetWidth()];
        vPlane = new int[TileRows, GetWidth()];
        alphaPlane = new byte[TileRows, GetWidth()];
        tileRect = new Rectangle(0, 0, GetWidth(), TileRows);
    }

    private int ComputeTileRows()
    {
        int minHeight = OrderedDitherer.GetLevelCount();
        // With 8 levels, a width of 100 and a 1024-bit key: lineSize is 12, ceiling(1024 / 12) =
        // 86, and 86 × 8 = 688 rows, always a multiple of the level count.
        int lineSize = (int)((double)GetWidth() / (double)minHeight);
        return (int)Math.Ceiling((double)SignatureHelper2.KeySizeBits / (double)lineSize) * minHeight;
    }

    private int[] EncodePixels()
    {
        if (yPlane == null || uPlane == null || vPlane == null)
        {
            throw new DigitalSignatureException(StringDecoder.DecodeString(312930191));
        }
        int[] pixels = new int[GetWidth() * TileRows];
        for (int y = 0; y < TileRows; ++y)
        {
            int lineOffset = y * GetWidth();
            for (int x = 0; x < GetWidth(); ++x)
            {
                pixels[x + lineOffset] = this.YuvToArgb(yPlane[y, x], uPlane[y, x], vPlane[y, x], alphaPlane[y, x]);
            }
        }
        return pixels;
    }

    private void ArgbToYuv(int color, out int y, out int u, out int v, out byte alpha)
    {
        byte b = (byte)(color);
        byte g = (byte)(color >> 8);
        byte r = (byte)(color >> 16);
        alpha = (byte)(color >> 24);

        // These are the common YCbCr weights times 1000. White gives Y 255000, U 255 and V 255.
        double tmpY = (299.0 * r + 587.0 * g + 114.0 * b);
        double tmpU = (-168.0 * r - 331.0 * g + 500.0 * b);
        double tmpV = (500.0 * r - 418.0 * g - 81.0 * b);

        y = (int)tmpY;
        u = (int)tmpU;
        v = (int)tmpV;
    }

    private int YuvToArgb(int y, int u, int v, byte a)
    {
        // Y is scaled by 1000 again, so each channel sum carries a factor of 1,000,000 that
        // ClampToByte divides out. For white, R is 255000000 + 1402 × 255, which gives 255.
        int yy = y * ScaleInt;
        int tmpR = yy + 1402 * v;
        int tmpG = yy - 344 * u - 713 * v;
        int tmpB = yy + 1772 * u;

        int rest;
        // Blue is clamped first. The amount it went out of range is added twice to red and once to
        // green before those are clamped in turn.
        byte b = ClampToByte(tmpB, out rest);
        byte r = ClampToByte(tmpR + rest * 2, out rest);
        byte g = ClampToByte(tmpG + rest, out _);

        return (a << 24) | (r << 16) | (g << 8) | (b << 0);
    }

    private byte ClampToByte(int color, out int rest)
    {
        // rest is the excess above 255, or the whole value when it is below 0, still on the
        // 1,000,000 scale; within range it is 0.
        int c = (int)(color / ScaleSquared);
        if (c < 0)
        {
            rest = color;
            return 0;
        }
        if (c > 255)
        {
            rest = color - (int)(255.0f * ScaleSquared);
            return 255;
        }
        rest = 0;
        return (byte)c;
    }
}
