/*
 * Moves rectangles of pixels between an int ARGB array from a FillerLayout aspect and locked
 * BitmapData, converting pixel formats on the way. The constructor decides once whether an indexed
 * target needs the IndexedPixelWriter proxy, and InitAlgo picks a pair of copy delegates for the
 * source and target formats. ReadPixels fills BitmapData from the array and WritePixels stores
 * BitmapData into the array, each through the proxy or the chosen delegate. Premultiply,
 * Unpremultiply and MakeOpaque are per-pixel alpha helpers shared by the copy routines.
 */
using System;
using Aspose.Drawing.Imaging;

internal sealed partial class PixelFormatConverter
{
    /// <summary>
    /// When only one side uses this format code, both delegates throw. When both sides use it,
    /// pixels are copied raw.
    /// </summary>
    private const PixelFormat CustomFormat = (PixelFormat)8207;

    private IndexedPixelWriter _proxyBitmap;
    private readonly PixelFormat _sourceFormat;
    private readonly PixelFormat _targetFormat;
    private readonly Document2 _aspect;
    /// <summary>
    /// The aspect's pixel array, indexed through _aspect.GetOffset. It stays null when the aspect
    /// is not a FillerLayout, and the direct copy delegates read and write it.
    /// </summary>
    private readonly int[] _argbData;
    /// <summary>
    /// When this is true, ReadPixels and WritePixels go through _proxyBitmap and never call the
    /// delegates.
    /// </summary>
    private readonly bool _useGdiAlgo;

    private CopyAction _algoCopyFromBitmap;
    private CopyAction _algoCopyToBitmap;

    private delegate void CopyAction(BitmapData data, Aspose.Drawing.Rectangle rect);

    public PixelFormatConverter(Document2 aspect, PixelFormat format, PixelFormat targetFormat, Aspose.Drawing.Imaging.ColorPalette palette)
    {
        _aspect = aspect;
        _sourceFormat = format;
        _targetFormat = targetFormat;

        _useGdiAlgo = NeedFormatConverting(format, targetFormat);
        if (_useGdiAlgo)
        {
            _proxyBitmap = new IndexedPixelWriter(aspect, targetFormat);
        }

        FillerLayout pixAspect = aspect as FillerLayout;
        if (pixAspect != null)
        {
            _argbData = pixAspect.GetArgbPixels();
        }

        // InitAlgo runs even when the proxy is used, and every branch assigns both delegates.
        InitAlgo();
    }

    /// <summary>
    /// Returns true when either format is the custom code or the pair needs the indexed proxy.
    /// Otherwise it returns true only for a FillerLayout aspect with both formats in
    /// SupportedFormats. For example, 32bppArgb to 24bppRgb gives true on a FillerLayout and false
    /// on any other aspect.
    /// </summary>
    public static bool NeedsConversion(Document2 aspect, PixelFormat format, PixelFormat targetFormat)
    {
        if (format == CustomFormat || targetFormat == CustomFormat)
        {
            return true;
        }

        if (NeedFormatConverting(format, targetFormat))
        {
            return true;
        }

        if (!(aspect is FillerLayout))
        {
            return false;
        }

        return Array.IndexOf(SupportedFormats, format) >= 0 && Array.IndexOf(SupportedFormats, targetFormat) >= 0;
    }

    private static readonly PixelFormat[] SupportedFormats =
    {
        PixelFormat.Format32bppPArgb, PixelFormat.Format32bppArgb,
        PixelFormat.Format32bppRgb, PixelFormat.Format24bppRgb,
        CustomFormat
    };

    /// <summary>
    /// For example, 0x80C86432 (alpha 128) becomes 0x80643219: red 200 goes to 100, green 100 to 50
    /// and blue 50 to 25, each channel scaled by alpha/255 through Multiply.
    /// </summary>
    public static int Premultiply(int source)
    {
        // Source pixel values are with alpha in straight format.
        // This algorithm converts from straigh to premultiplied pixels.
        uint pixel = (uint)source;
        uint alpha = pixel >> 24;

        if (alpha == 0)
        {
            return 0; // if alpha is 0 then all components should be 0 too.
        }

        if (alpha == 0xFF)
        {
            return source; // by algorithm below original value should be returned if alpha == 0xFF
        }

        uint red = (pixel >> 16) & 0xFF;
        uint green = (pixel >> 8) & 0xFF;
        uint blue = pixel & 0xFF;

        red = Multiply(red, alpha);
        green = Multiply(green, alpha);
        blue = Multiply(blue, alpha);

        return (int)((pixel & 0xff000000) | (red << 16) | (green << 8) | blue);
    }

    public static int Unpremultiply(int pixel)
    {
        // Source pixel values have had the alpha premultiplied.
        // This algorithm is for conversion of premultiplied pixels to straigh ones.
        uint argb = (uint)pixel;
        uint alpha = (argb >> 24) & 0xFF;
        if (alpha == 0 || alpha == 0xFF)
        {
            return pixel; // alpha == 0 or alpha == 0xFF
        }

        uint red = (argb >> 16) & 0xFF;
        uint green = (argb >> 8) & 0xFF;
        uint blue = argb & 0xFF;

        // 16711680 == 255 * 65536 == 0xff0000
        uint factor = (uint)(0xff0000 / alpha);
        // The factor is 255/alpha in 16.16 fixed point; for alpha 128 it is 130560, so a red of
        // 100 becomes 13056000 >> 16 = 199. Math.Min caps channels that exceed alpha. Even 255
        // times the largest factor (alpha 1) fits in a uint.
        red = Math.Min(255, (red * factor) >> 16); // (uint)(red * factor / 65536)
        green = Math.Min(255, (green * factor) >> 16);
        blue = Math.Min(255, (blue * factor) >> 16);

        return (int)((alpha << 24) | (red << 16) | (green << 8) | blue); // cast to int, because return type is int
    }

    /// <summary>
    /// ~0x00FFFFFF is 0xFF000000 as an int, so the OR forces alpha to 255 and leaves the color
    /// bytes as they are.
    /// </summary>
    public static int MakeOpaque(int argb)
    {
        return argb | ~0x00FFFFFF;
    }

    /// <summary>
    /// Writes the pixels for rect from the array into data.
    /// </summary>
    public void ReadPixels(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        if (_useGdiAlgo)
        {
            _proxyBitmap.WriteIndexedPixels(data, rect);
            return;
        }

        _algoCopyFromBitmap(data, rect);
    }

    /// <summary>
    /// Reads the pixels for rect from data into the array.
    /// </summary>
    public void WritePixels(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        if (_useGdiAlgo)
        {
            _proxyBitmap.ReadIndexedPixels(data, rect);
            return;
        }

        _algoCopyToBitmap(data, rect);
    }

    /// <summary>
    /// The checks run in order and the first match wins, so the 32bppArgb to 24bppRgb pair must be
    /// tested before the general 24bppRgb target. A pair that matches no case copies raw ints out
    /// and forces alpha opaque on the way in.
    /// </summary>
    private void InitAlgo()
    {
        if (_sourceFormat == CustomFormat || _targetFormat == CustomFormat)
        {
            if (_sourceFormat == CustomFormat && _targetFormat == CustomFormat)
            {
                _algoCopyFromBitmap = SetPixelsToNoAlpha;
                _algoCopyToBitmap = GetArgbPixelsStraight;
                return;
            }

            // With exactly one custom side, both directions throw an ArgumentException that names
            // the two formats.
            _algoCopyFromBitmap = CopyFromBitmapProxyGdi;
            _algoCopyToBitmap = CopyFromBitmapProxyGdi;
            return;
        }

        if (_sourceFormat == PixelFormat.Format32bppArgb && _targetFormat == PixelFormat.Format24bppRgb)
        {
            _algoCopyFromBitmap = SetArgbPixelsToRgb24Straight;
            _algoCopyToBitmap = CopyBitmapToAlgoPremultiply;
            return;
        }

        if (_targetFormat == PixelFormat.Format24bppRgb)
        {
            _algoCopyFromBitmap = SetPixelsToRgb24;
            _algoCopyToBitmap = CopyBitmapToAlgoPremultiply;
            return;
        }

        if (_sourceFormat == PixelFormat.Format32bppArgb && _targetFormat == PixelFormat.Format32bppRgb)
        {
            _algoCopyFromBitmap = SetArgbPixelsStraight;
            _algoCopyToBitmap = GetArgbPixelsNoAlpha;
            return;
        }

        // These routines treat the array as premultiplied ARGB. A 32bppPArgb target copies ints
        // unchanged, while a 32bppArgb target below converts in both directions.
        if (_sourceFormat == PixelFormat.Format32bppArgb || _sourceFormat == PixelFormat.Format32bppPArgb)
        {
            if (_targetFormat == PixelFormat.Format32bppPArgb)
            {
                _algoCopyFromBitmap = SetPixelsToNoAlpha;
                _algoCopyToBitmap = GetArgbPixelsStraight;
                return;
            }
        }

        if (_sourceFormat == PixelFormat.Format32bppArgb || _sourceFormat == PixelFormat.Format32bppPArgb)
        {
            if (_targetFormat == PixelFormat.Format32bppArgb)
            {
                _algoCopyFromBitmap = SetArgbPixelsStraight;
                _algoCopyToBitmap = GetArgbPixels;
                return;
            }
        }

        // Outgoing pixels get alpha 255 through MakeOpaque, whatever alpha the array holds.
        if (_sourceFormat == PixelFormat.Format32bppRgb && _targetFormat == PixelFormat.Format32bppPArgb)
        {
            _algoCopyFromBitmap = SetArgbPixelsStraightToNoAlpha;
            _algoCopyToBitmap = GetArgbPixelsStraight;
            return;
        }

        if (_sourceFormat == PixelFormat.Format32bppRgb && _targetFormat == PixelFormat.Format32bppArgb)
        {
            _algoCopyFromBitmap = SetArgbPixelsStraightToNoAlpha;
            _algoCopyToBitmap = GetArgbPixelsNoAlpha;
            return;
        }

        _algoCopyFromBitmap = SetPixelsToNoAlpha;
        _algoCopyToBitmap = GetArgbPixelsNoAlpha;
    }

    /// <summary>
    /// Writes rect row by row into data with straight alpha. Each array row starts at
    /// GetOffset(rect.Left, rect.Top + y), the bitmap row pointer steps by data.Stride bytes, and
    /// each pixel takes 4 bytes.
    /// </summary>
    private unsafe void SetArgbPixelsStraight(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        int y, x1;
        int* pSrc;
        int x;

        IntPtr pDstBase = data.Scan0;

        for (y = 0; y < rect.Height; y++)
        {
            x1 = _aspect.GetOffset(rect.Left, rect.Top + y);
            pSrc = (int*)pDstBase.ToPointer();

            for (x = 0; x < rect.Width; x++)
            {
                *pSrc = Unpremultiply(_argbData[x1]);

                ++x1;
                ++pSrc;
            }

            pDstBase = IntPtr.Add(pDstBase, data.Stride);
        }
    }

    private unsafe void SetArgbPixelsStraightToNoAlpha(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        int y, x1;
        int* pSrc;
        int x;

        IntPtr pDstBase = data.Scan0;

        for (y = 0; y < rect.Height; y++)
        {
            x1 = _aspect.GetOffset(rect.Left, rect.Top + y);
            pSrc = (int*)pDstBase.ToPointer();

            for (x = 0; x < rect.Width; x++)
            {
                *pSrc = MakeOpaque(_argbData[x1]);

                ++x1;
                ++pSrc;
            }

            pDstBase = IntPtr.Add(pDstBase, data.Stride);
        }
    }

    /// <summary>
    /// Copies rect.Width ints per row with Marshal.Copy and leaves every alpha byte as stored.
    /// </summary>
    private void SetPixelsToNoAlpha(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        IntPtr pDstBase = data.Scan0;

        for (int y = 0; y < rect.Height; y++)
        {
            int x1 = _aspect.GetOffset(rect.Left, rect.Top + y);

            System.Runtime.InteropServices.Marshal.Copy(_argbData, x1, pDstBase, rect.Width);

            pDstBase = IntPtr.Add(pDstBase, data.Stride);
        }
    }

    /// <summary>
    /// The reverse of SetArgbPixelsStraight: it reads straight-alpha ints from data and stores them
    /// premultiplied.
    /// </summary>
    private unsafe void GetArgbPixels(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        int y, x1;
        int* pSrc;
        int x;

        IntPtr pDstBase = data.Scan0;

        for (y = 0; y < rect.Height; y++)
        {
            x1 = _aspect.GetOffset(rect.Left, rect.Top + y);
            pSrc = (int*)pDstBase.ToPointer();

            for (x = 0; x < rect.Width; x++)
            {
                _argbData[x1] = Premultiply(*pSrc);

                ++x1;
                ++pSrc;
            }

            pDstBase = IntPtr.Add(pDstBase, data.Stride);
        }
    }

    /// <summary>
    /// Reads ints from data and stores them with alpha forced to 255.
    /// </summary>
    private unsafe void GetArgbPixelsNoAlpha(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        int y, x1;
        int* pSrc;
        int x;

        IntPtr pDstBase = data.Scan0;

        for (y = 0; y < rect.Height; y++)
        {
            x1 = _aspect.GetOffset(rect.Left, rect.Top + y);
            pSrc = (int*)pDstBase.ToPointer();

            for (x = 0; x < rect.Width; x++)
            {
                _argbData[x1] = MakeOpaque(*pSrc);

                ++x1;
                ++pSrc;
            }

            pDstBase = IntPtr.Add(pDstBase, data.Stride);
        }
    }

    /// <summary>
    /// A raw copy from data into the array, with one Marshal.Copy of rect.Width ints per row.
    /// </summary>
    private void GetArgbPixelsStraight(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        IntPtr pDstBase = data.Scan0;

        for (int y = 0; y < rect.Height; y++)
        {
            int x1 = _aspect.GetOffset(rect.Left, rect.Top + y);

            System.Runtime.InteropServices.Marshal.Copy(pDstBase, _argbData, x1, rect.Width);

            pDstBase = IntPtr.Add(pDstBase, data.Stride);
        }
    }

    /// <summary>
    /// Reads 24-bit rows (3 bytes per pixel, in B, G, R order) into opaque array ints. Every pixel
    /// but the last is read as a 4-byte int whose top byte belongs to the next pixel and is
    /// replaced by the 0xFF alpha. For example, bytes 10 20 30 40 (hex) give 0x40302010, which
    /// becomes 0xFF302010. The last pixel is built from its three bytes so the read stays within
    /// that pixel.
    /// </summary>
    private unsafe void CopyBitmapToAlgoPremultiply(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        IntPtr pDstBase = data.Scan0;

        for (int y = 0; y < rect.Height; y++)
        {
            int x1 = _aspect.GetOffset(rect.Left, rect.Top + y);
            int lineWidth = rect.Width;
            byte* pSrc = (byte*)pDstBase.ToPointer();
            --lineWidth;

            for (int x = 0; x < lineWidth; ++x)
            {
                _argbData[x1] = (0xFF << 24) | *(int*)pSrc;

                ++x1;
                pSrc += 3;
            }

            _argbData[x1] = (0xFF << 24) | (*(pSrc + 2) << 16) | (*(pSrc + 1) << 8) | *pSrc;

            pDstBase = IntPtr.Add(pDstBase, data.Stride);
        }
    }

    private void CopyFromBitmapProxyGdi(BitmapData data, Aspose.Drawing.Rectangle rect)
    {
        throw new ArgumentException(string.Format(StringTable.GetString(2013298508), _sourceFormat, _targetFormat));
    }

    /// <summary>
    /// Only an ARGB or PARGB source with a 1, 4 or 8 bpp indexed target needs the proxy; every
    /// other pair returns false.
    /// </summary>
    private static bool NeedFormatConverting(PixelFormat sourceFormat, PixelFormat targetFormat)
    {
        if (sourceFormat == PixelFormat.Format32bppArgb || sourceFormat == PixelFormat.Format32bppPArgb)
        {
            switch (targetFormat)
            {
            case PixelFormat.Format1bppIndexed:
            case PixelFormat.Format4bppIndexed:
            case PixelFormat.Format8bppIndexed:
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Approximates v * alpha / 255 with rounding, using shifts instead of division; adding tmp
    /// &gt;&gt; 8 before the final shift corrects dividing by 256 toward dividing by 255. For
    /// example, v 200 and alpha 128 give tmp 25728, then (25728 + 100) &gt;&gt; 8 = 100, against
    /// the exact 100.4.
    /// </summary>
    private static uint Multiply(uint v, uint alpha)
    {
        uint tmp = (v * alpha) + 0x80;
        return ((tmp + (tmp >> 8)) >> 8);
    }
}
