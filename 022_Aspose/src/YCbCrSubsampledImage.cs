/*
 * Handles chroma subsampling for TIFF images in YCbCr or CIELab photometric mode. The constructor
 * reads horizontal and vertical factors from YCbCrSubsampling, requires the image size to divide
 * evenly by them, and derives the block grid. Subsample averages each block of a full-resolution
 * channel into one byte, and ExpandSubsampled copies each byte back over its block; both walk the
 * blocks row by row. The static factories pick a row encoder or byte filter from the photometric
 * mode, the compression and the ExtraSamples tag.
 */
using System;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal class YCbCrSubsampledImage : ColorSpaceHolder {
    protected readonly int horizontalSubsampling;
    protected readonly int verticalSubsampling;
    protected readonly int imageWidth;
    protected readonly int imageHeight;
    protected readonly int blocksPerRow;
    protected readonly int blockRows;
    protected readonly int extraSampleCount;
    /// <summary>
    /// Takes the size from the options' ImageWidth and ImageLength, cast to int.
    /// </summary>
    public YCbCrSubsampledImage(Aspose.PSD.ImageOptions.TiffOptions options) : this(options, (int)options.ImageWidth, (int)options.ImageLength) {
    }

    public YCbCrSubsampledImage(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height) {
        if (options == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109700590));
        }

        // Any photometric mode other than YCbCr or CIELab throws.
        if (options.Photometric != TiffPhotometrics.Ycbcr && options.Photometric != TiffPhotometrics.Cielab) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(StringTable.DecodeString(2109700373));
        }

        imageWidth = width;
        imageHeight = height;
        horizontalSubsampling = options.YCbCrSubsampling[0];
        verticalSubsampling = options.YCbCrSubsampling[1];
        // A factor that does not divide the size throws, as with width 10 and factor 4; a factor
        // of zero makes the modulo throw DivideByZeroException.
        if (imageWidth % horizontalSubsampling != 0) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.DecodeString(2109700473), imageWidth, horizontalSubsampling));
        }

        if (imageHeight % verticalSubsampling != 0) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.DecodeString(2109700293), imageHeight, verticalSubsampling));
        }

        extraSampleCount = CountExtraSamples(options);
        // Since the sizes divide evenly, this rounded-up division equals the exact quotient; width
        // 10 with factor 2 gives (10+1)/2 = 5.
        blocksPerRow = (imageWidth + horizontalSubsampling - 1) / horizontalSubsampling;
        blockRows = (imageHeight + verticalSubsampling - 1) / verticalSubsampling;
    }

    /// <summary>
    /// Reads one byte per block, blocksPerRow*blockRows bytes in all, and fills a width*height
    /// output. For a 4x2 image with factors 2 and 2, data[0] fills indices 0, 1, 4 and 5, and
    /// data[1] fills 2, 3, 6 and 7.
    /// </summary>
    public byte[] ExpandSubsampled(byte[] data) {
        var sourceIndex = 0;
        var pixelCount = imageWidth * imageHeight;
        var array = new byte[pixelCount];
        for (var i = 0; i < blockRows; i++) {
            for (var j = 0; j < blocksPerRow; j++) {
                var b = data[sourceIndex];
                for (var k = 0; k < verticalSubsampling; k++) {
                    for (var l = 0; l < horizontalSubsampling; l++) {
                        var x = horizontalSubsampling * j + l;
                        var y = verticalSubsampling * i + k;
                        var targetIndex = x + imageWidth * y;
                        array[targetIndex] = b;
                    }
                }

                sourceIndex++;
            }
        }

        return array;
    }

    public ChunkedByteArray Subsample(ChunkedByteArray data) {
        var pixelCount = imageWidth * imageHeight;
        if (data == null) {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109700182));
        }

        // Input must hold at least width*height bytes; any extra bytes are ignored.
        if (data.GetLength() < pixelCount) {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.DecodeString(2109700516), data.GetLength(), pixelCount));
        }

        var targetIndex = 0;
        var blockCount = blocksPerRow * blockRows;
        var result = new ChunkedByteArray(blockCount);
        for (var i = 0; i < blockRows; i++) {
            for (var j = 0; j < blocksPerRow; j++) {
                short sum = 0;
                short samples = 0;
                for (var k = 0; k < verticalSubsampling; k++) {
                    for (var l = 0; l < horizontalSubsampling; l++) {
                        var x = horizontalSubsampling * j + l;
                        var y = verticalSubsampling * i + k;
                        var sourceIndex = x + imageWidth * y;
                        sum += data[sourceIndex];
                        samples++;
                    }
                }

                // The integer division truncates; a block of 10, 11, 12 and 13 sums to 46 and
                // stores 46/4 = 11.
                result[targetIndex++] = (byte)(sum / samples);
            }
        }

        return result;
    }

    public int BlockCount() {
        return blocksPerRow * blockRows;
    }

    public static IMatrixTransformer CreateRowEncoder(Aspose.PSD.ImageOptions.TiffOptions options) {
        return CreateRowEncoder(options, (int)options.ImageWidth, (int)options.ImageLength);
    }

    public static IMatrixTransformer CreateRowEncoder(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height) {
        // YCbCr with compression other than JPEG or old-style JPEG gets a subsampling encoder:
        // TiffDownsampler when extra samples exist, otherwise aki. Every other case, including
        // JPEG, gets TiffOptionsWrapper.
        if (options.Photometric == TiffPhotometrics.Ycbcr && options.Compression != TiffCompressions.Jpeg && options.Compression != TiffCompressions.Ojpeg) {
            if (CountExtraSamples(options) > 0) {
                return new TiffDownsampler(options, width, height);
            }

            return new aki(options, width, height);
        }

        return new TiffOptionsWrapper(options);
    }

    public static IByteFilter CreateEncoder(Aspose.PSD.ImageOptions.TiffOptions options, BlockKind kind) {
        return CreateEncoder(options, (int)options.ImageWidth, (int)options.ImageLength, kind);
    }

    public static IByteFilter CreateEncoder(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height, BlockKind kind) {
        // Makes the same choice as CreateRowEncoder but yields filters: TiffPageLayout, bzh or
        // TiffScanlineSizer. The block kind is then set on the chosen filter through IInfoHolder
        // before it is returned.
        IByteFilter filter;
        if (options.Photometric == TiffPhotometrics.Ycbcr && options.Compression != TiffCompressions.Jpeg && options.Compression != TiffCompressions.Ojpeg) {
            if (CountExtraSamples(options) > 0) {
                filter = new TiffPageLayout(options, width, height);
            } else {
                filter = new bzh(options, width, height);
            }
        } else {
            filter = new TiffScanlineSizer(options);
        }

        ((IInfoHolder)filter).Options(kind);
        return filter;
    }

    public static int CountExtraSamples(Aspose.PSD.ImageOptions.TiffOptions options) {
        ShortArrayTag record;
        // Gives the number of values in the ExtraSamples tag when it is a ShortArrayTag with a
        // non-empty value array. A missing tag, another tag type, or null or empty values give 0.
        var count = (record = (object)options.GetTagByType(TiffTags.ExtraSamples) as ShortArrayTag) != null && record.Values() != null && record.Values().Length > 0 ? record.Values().Length : 0;
        return count;
    }
}
