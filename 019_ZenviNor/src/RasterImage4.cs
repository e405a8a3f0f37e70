/*
 * Stores a raster as one int per pixel in a flat array laid out row by row with a stride, held in
 * degree, that may exceed the width. Values go in through ColorMath.ToCmykPacked and come out
 * through ColorMath.DarkenArgb, except in CopyRegion and CopyRegionTo, which move stored ints
 * unchanged to and from unmanaged memory. Rotation and flipping are handed to PixelTransforms.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class RasterImage4 : IndexedSegmentBase
{
    public RasterImage4(int width, int height) : base(width, height)
    {
        // The stride equals the width here, so the array has width times height entries with no
        // padding.
        this.degree = this.GetWidth();
        this.indices = new int[this.degree * height];
    }

    /// <summary>
    /// The given array becomes the storage without copying, so writes through it and through this
    /// image affect each other; with width 100 and stride 128, height 2 needs at least 256 entries.
    /// </summary>
    public RasterImage4(int width, int height, int stride, int[] data) : base(width, height)
    {
        bool flag = stride < width;
        if (flag)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922958498));
        }
        bool flag2 = data.Length < stride * height;
        if (flag2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922958589));
        }
        this.degree = stride;
        this.indices = data;
    }

    public override IndexedSegmentBase CreateWithIndices(int width, int height, int stride, int[] data)
    {
        return new RasterImage4(width, height, stride, data);
    }

    public override void Fill(byte alpha, byte red, byte green, byte blue)
    {
        int value = ColorMath.ToCmykPacked(ColorMath.ComposeArgb(alpha, red, green, blue));
        // The loop covers stride times height entries, so padding past the width is filled as
        // well.
        for (int i = 0; i < this.degree * this.GetHeight(); i++)
        {
            this.indices[i] = value;
        }
    }

    public override RasterCodec2 ApplyTransform(RotationAngle angle)
    {
        return PixelTransforms.RotateRaster(this, angle);
    }

    public override RasterCodec2 ApplyClip(FlipMode mode)
    {
        return PixelTransforms.FlipRaster(this, mode);
    }

    public override void ReadPixel(int x, int y, Color3 color)
    {
        int index = this.ComputeIndex(x, y);
        color.SetComponents(ColorMath.DarkenArgb(this.indices[index]));
    }

    public override void WriteRun(int x, int y, Color3 color)
    {
        this.indices[this.ComputeIndex(x, y)] = ColorMath.ToCmykPacked(color.ToArgb());
    }

    /// <summary>
    /// Row y starts at y times the stride: with stride 128, pixel (5, 2) sits at 261.
    /// </summary>
    internal override int ComputeIndex(int x, int y)
    {
        return y * this.degree + x;
    }

    /// <summary>
    /// Copies every visible pixel into a tightly packed array of width times height, skipping
    /// stride padding and converting each value with DarkenArgb.
    /// </summary>
    public override void ReadRow(int[] pixels)
    {
        int width = this.GetWidth();
        int height = this.GetHeight();
        bool flag = pixels.Length < width * height;
        if (flag)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922958170));
        }
        for (int i = 0; i < height; i++)
        {
            int rowStart = this.ComputeIndex(0, i);
            int offset = i * width;
            for (int j = 0; j < width; j++)
            {
                pixels[offset + j] = ColorMath.DarkenArgb(this.indices[rowStart + j]);
            }
        }
    }

    /// <summary>
    /// Moves data the other way from ReadRow: each value of the packed input array is converted
    /// with ToCmykPacked and stored into the matching pixel.
    /// </summary>
    public override void ReadColumn(int[] pixels)
    {
        int width = this.GetWidth();
        int height = this.GetHeight();
        bool flag = pixels.Length < width * height;
        if (flag)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-922958170));
        }
        for (int i = 0; i < height; i++)
        {
            int rowStart = this.ComputeIndex(0, i);
            int offset = i * width;
            for (int j = 0; j < width; j++)
            {
                this.indices[rowStart + j] = ColorMath.ToCmykPacked(pixels[offset + j]);
            }
        }
    }

    public override void CopyRegion(int x, int y, int count, IntPtr buffer, int offset)
    {
        bool flag = x >= this.GetWidth() || x < 0;
        if (flag)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923320733));
        }
        bool flag2 = y >= this.GetHeight() || y < 0;
        if (flag2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301314));
        }
        // The run must fit in one row: width 10, x 8 and count 3 gives 11 > 10 and throws.
        bool flag3 = x + count > this.GetWidth();
        if (flag3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301025));
        }
        int index = this.ComputeIndex(x, y);
        for (int j = 0; j < count; j++)
        {
            // Each value takes four bytes, so pixel j lands at byte offset plus 4 times j in the
            // buffer.
            Marshal.WriteInt32(buffer, offset + j * 4, this.indices[index + j]);
        }
    }

    /// <summary>
    /// Same checks as CopyRegion, but ints are read from the buffer and stored as given.
    /// </summary>
    public override void CopyRegionTo(int x, int y, int count, IntPtr buffer, int offset)
    {
        bool flag = x >= this.GetWidth() || x < 0;
        if (flag)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923320733));
        }
        bool flag2 = y >= this.GetHeight() || y < 0;
        if (flag2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301314));
        }
        bool flag3 = x + count > this.GetWidth();
        if (flag3)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301025));
        }
        int index = this.ComputeIndex(x, y);
        for (int j = 0; j < count; j++)
        {
            this.indices[index + j] = Marshal.ReadInt32(buffer, offset + j * 4);
        }
    }

    /// <summary>
    /// Builds a packed copy through ReadRow and wraps it in an Rgb24PixelBuffer of the same size.
    /// </summary>
    public PixelRaster ToImage()
    {
        int width = this.GetWidth();
        int height = this.GetHeight();
        int[] array = new int[width * height];
        this.ReadRow(array);
        return new Rgb24PixelBuffer(width, height, array);
    }
}
