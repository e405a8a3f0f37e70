/*
 * Computes a 64-bit perceptual hash for every frame of an image stream. The stream is loaded and
 * split into raster frames: TIFF frames, GIF pages, a single raster, or a vector image rendered to
 * PNG. Each frame is median filtered, shrunk to 32×32 and turned into averaged byte values. It
 * then goes through a 2-D DCT built from matrices prepared once in the static constructor. The
 * result is reduced to 64 bits by comparing the low-frequency coefficients against their median.
 */
using SelneNo;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageFilters.FilterOptions;
using SelneNo.ImageOptions;
using System;
using System.Collections.Generic;
using System.IO;

internal static class ImageHasher
{
    /// <summary>
    /// 32×32 DCT-II basis stored row-major, where entry [i*32+j] is the i-th cosine sampled at
    /// column j; the transpose is kept alongside so each transform needs no transposing.
    /// </summary>
    private static double[] dctMatrix;
    private static double[] dctMatrixTransposed;

    /// <summary>
    /// Runs Init before any static member is used, so CalculateDct never sees null matrices.
    /// </summary>
    static ImageHasher ( )
    {
        Init ( );
    }

    /// <summary>
    /// Returns one hash per frame in load order; a single-frame image yields a one-element array.
    /// </summary>
    public static ulong[] ComputeHashes ( Stream stream )
    {
        var images = LoadAsImages ( stream );
        var hash = new ulong[images.Length];
        for (int index = 0; index < hash.Length; index++)
        {
            var image = images[index];
            hash[index] = ComputeHash ( image );
        }

        return hash;
    }

    private static ulong ComputeHash ( RasterImage image )
    {
        // Filter and resize are called on the frame and its pixels are read afterwards, so
        // smoothing happens before the 32×32 shrink that ReadPixels and CalculateDct depend on.
        ApplyMedianFilter ( image );
        ResizeImage ( image );
        return CalculateHash ( CalculateDct ( ReadPixels ( image ) ) );
    }

    static void Init ( )
    {
        const int size = 32, range = 0, border = 16;
        // step is π/64, so v = π/64 + jπ/32 = (2j+1)π/64 and each entry is a scaled
        // cos((2j+1)iπ/64), the DCT-II basis for 32 samples.
        const double step = 1.0 / 2.0 * Math.PI / size;
        dctMatrix = new double[1024];
        for (var i = range; i < size; i++)
        {
            var a = i * size;
            for (var j = range; j < size; j++)
            {
                var b = a + j;
                var v = step + j * Math.PI / size;
                // Row 0 is scaled by 1/√32 and every other row by 1/√16 = √(2/32), the scaling
                // that makes the matrix orthonormal.
                if (i == range)
                {
                    dctMatrix[b] = 1.0 / Math.Sqrt ( size ) * Math.Cos ( i * v );
                }
                else
                {
                    dctMatrix[b] = 1.0 / Math.Sqrt ( border ) * Math.Cos ( i * v );
                }
            }
        }

        dctMatrixTransposed = MatrixMath.Transpose ( dctMatrix, size, size );
    }

    static RasterImage[] LoadAsImages ( Stream stream )
    {
        return LoadAsImages ( LoadAsImage ( stream ) );
    }

    static RasterImage[] LoadAsImages ( SelneNo.Image image )
    {
        // Frames in TIFF
        if (image is TiffImage tiffImage)
        {
            var rasterImages = new RasterImage[tiffImage.Frames.Length];
            for (var index = 0; index < tiffImage.Frames.Length; index++)
            {
                rasterImages[index] = tiffImage.Frames[index];
            }

            return rasterImages;
        }

        // Frames in GIF
        if (image is GifImage gifImage)
        {
            var rasterImages = new List<RasterImage> ( );
            for (var index = 0; index < gifImage.Pages.Length; index++)
            {
                // Each page is dispatched through this same method, and its frames are appended in
                // page order.
                var pages = LoadAsImages ( gifImage.Pages[index] );
                rasterImages.AddRange ( pages );
            }

            return rasterImages.ToArray ( );
        }

        // Raster images
        if (image is RasterImage rasterImage)
        {
            return new RasterImage[] { rasterImage };
        }

        // Vector images
        if (image is VectorImage vectorImage)
        {
            using (var stream = new MemoryStream ( ))
            {
                // The vector image is rendered to PNG in memory and reloaded; the cast requires
                // the reloaded image to be a RasterImage.
                vectorImage.Save ( stream, new PngOptions ( ) );
                stream.Seek ( 0, SeekOrigin.Begin );
                var convertedImage = (RasterImage)LoadAsImage ( stream );
                return new RasterImage[] { convertedImage };
            }
        }

        throw new NotSupportedException ( $"The image format is not supported: {image.GetType ( )?.ToString ( )}" );
    }

    static SelneNo.Image LoadAsImage ( Stream stream )
    {
        var image = SelneNo.Image.Load ( stream );
        SingletonHolder<CryptoPayload>.GetInstance ( ).TrackObject<SelneNo.Image> ( image, true, "" );
        return image;
    }

    static void ApplyMedianFilter ( RasterImage image )
    {
        image.Filter ( image.Bounds, new MedianFilterOptions ( 3 ) );
    }

    static void ResizeImage ( RasterImage image )
    {
        image.Resize ( 32, 32, ResizeType.HighQualityResample );
    }

    static double[] ReadPixels ( RasterImage image )
    {
        // After the resize this yields 1024 packed ARGB values in row order, matching the 32×32
        // layout the DCT multiplies.
        var pixels = image.LoadArgb32Pixels ( image.Bounds );
        var array = new double[pixels.Length];
        for (var i = 0; i < array.Length; i++)
        {
            var pixel = pixels[i];
            // Each value is the mean of all four bytes, alpha included; for example 0xFF808080
            // gives (128+128+128+255)/4 = 159.75.
            array[i] = ((byte)pixel + (byte)(pixel >> 8) + (byte)(pixel >> 16) + (byte)(pixel >> 24)) / 4.0;
        }

        return array;
    }

    static double[] CalculateDct ( double[] data )
    {
        // Computes D × pixels × Dᵀ, the 2-D DCT, whose low frequencies sit in the top-left corner
        // of the result.
        return MatrixMath.Multiply ( MatrixMath.Multiply ( dctMatrix, 32, 32, data, 32, 32 ), 32, 32, dctMatrixTransposed, 32, 32 );
    }

    static ulong CalculateHash ( double[] data )
    {
        const int length = 8;
        // Copies the top-left 8×8 block (row stride 32 in data, 8 in low), so sorting for the
        // median leaves data untouched.
        var low = new double[64];

        for (var i = 0; i < length; i++)
        {
            for (var j = 0; j < length; j++)
            {
                var a = i * 32 + j;
                var b = i * 8 + j;
                low[b] = data[a];
            }
        }

        Array.Sort ( low );
        var index = low.Length / 2;
        // With 64 values the median is the mean of sorted elements 31 and 32.
        var median = (low[index] + low[index - 1]) / 2.0;
        ulong hash = 0;
        for (var i = 0; i < length; i++)
        {
            var row = 0;
            for (var j = 0; j < length; j++)
            {
                // Bit i*8+j is set when coefficient (i, j) exceeds the median; for example row 2,
                // column 5 reads data[69] and sets bit 21.
                var k = i * 32 + j;
                if (data[k] > median)
                {
                    row |= 1 << j;
                }
            }

            hash = hash | (ulong)(row) << i * 8;
        }

        return hash;
    }
}
