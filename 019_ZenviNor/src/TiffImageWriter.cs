/*
 * Saves raster images as TIFF with a chosen compression and can add further pages. Save must run
 * first. It records the compression, converts the source to bilevel if needed, builds the
 * parameter collection and writes the first image. AppendPage and UpdateStripOffsets reuse the
 * stored image and parameters, replacing the first parameter's value before each Apply. Dispose
 * releases the stored image only when Save created it by conversion.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class TiffImageWriter : IDisposable
{
    #region Fields

    /// <summary>
    /// Maps each ImageCompression to its option flag, filled once by the static constructor. A
    /// value missing from the table yields null, and the unboxing cast in GetCompressionOption then
    /// throws.
    /// </summary>
    private static readonly Hashtable compressionOptions;

    private bool disposed;

    private ImageCompression compression;

    private Canvas2 image;

    private ParamCollection parameters;

    /// <summary>
    /// True only when Save's conversion produced a new image, which this writer must then dispose;
    /// the caller's source is never disposed here.
    /// </summary>
    private bool ownsImage;

    #endregion

    #region Constructors and Destructors

    static TiffImageWriter()
    {
        compressionOptions = new Hashtable();
        compressionOptions.Add(ImageCompression.None, ImageOptionFlags.CompressionNone);
        compressionOptions.Add(ImageCompression.Rle, ImageOptionFlags.CompressionRle);
        compressionOptions.Add(ImageCompression.Lzw, ImageOptionFlags.CompressionLZW);
        compressionOptions.Add(ImageCompression.Ccitt3, ImageOptionFlags.CompressionCCITT3);
        compressionOptions.Add(ImageCompression.Ccitt4, ImageOptionFlags.CompressionCCITT4);
    }

    #endregion

    #region Public Methods and Operators

    public void Dispose()
    {
        DisposeResources(true);
        GC.SuppressFinalize(this);
    }

    public void Save(RasterImage3 source, Stream stream, ImageCompression compression, bool addExtraParameter)
    {
        this.compression = compression;
        this.image = ConvertForCompression(source, compression);
        ProfileInfo profile = ValueLookup.FindValue(ImageFormatId.GetTiff());
        this.parameters = CreateParameters(compression, addExtraParameter);
        this.image.Write7(stream, profile, this.parameters);
        // Reference comparison: a converted bitmap differs from the source, so only a converted
        // one is marked for disposal.
        this.ownsImage = !ReferenceEquals(this.image, source);
    }

    public void AppendPage(ImageBuffer page)
    {
        RasterImage3 bitmap = page.GetBitmap();
        RasterImage3 converted = ConvertForCompression(bitmap, this.compression);
        // Item 0 is replaced with the value 23, keeping its handle. Item 0 is the KnownId10 entry
        // when Save had addExtraParameter set, and the compression entry otherwise.
        this.parameters.GetItems()[0] = new BinaryValue(this.parameters.GetItems()[0].ToHandle(), 23L);
        try
        {
            this.image.Apply(converted, this.parameters);
        }
        finally
        {
            // Only a bitmap created by conversion is disposed; the page's own bitmap is left to
            // its owner.
            if (!ReferenceEquals(converted, bitmap))
            {
                converted.Dispose();
            }
        }
    }

    public void UpdateStripOffsets()
    {
        // Sets item 0 to the value 20 with the same handle, then applies the parameters to the
        // stored image without adding a page.
        this.parameters.GetItems()[0] = new BinaryValue(this.parameters.GetItems()[0].ToHandle(), 20L);
        this.image.Apply(this.parameters);
    }

    #endregion

    #region Methods

    private void DisposeResources(bool disposing)
    {
        // Repeated calls return at once, so the image is disposed no more than once.
        if (this.disposed)
        {
            return;
        }

        if (this.ownsImage && this.image != null)
        {
            this.image.Dispose();
            this.image = null;
        }

        this.disposed = true;
    }

    private static RasterImage3 ConvertForCompression(RasterImage3 source, ImageCompression compression)
    {
        // RLE and CCITT 3/4 need bilevel input. A source whose GetHandle is not Format1bppIndexed
        // is converted to bitonal, while other compressions return the source unchanged.
        bool isBilevelCompression = compression == ImageCompression.Rle
            || compression == ImageCompression.Ccitt3
            || compression == ImageCompression.Ccitt4;
        if (isBilevelCompression && source.GetHandle() != PixelFormat3.Format1bppIndexed)
        {
            source = new BitmapPacker().ConvertToBitonal(source);
        }

        return source;
    }

    private static ParamCollection CreateParameters(ImageCompression compression, bool addExtraParameter)
    {
        BinaryValue compressionValue = new BinaryValue(FormatId.Compression, (long)GetCompressionOption(compression));
        // With the extra parameter, the collection holds the KnownId10 entry with 18 first and the
        // compression entry second; otherwise the compression entry sits at item 0.
        if (addExtraParameter)
        {
            ParamCollection extended = new ParamCollection(2);
            extended.GetItems()[0] = new BinaryValue(FormatId.KnownId10, 18L);
            extended.GetItems()[1] = compressionValue;
            return extended;
        }

        ParamCollection single = new ParamCollection();
        single.GetItems()[0] = compressionValue;
        return single;
    }

    private static ImageOptionFlags GetCompressionOption(ImageCompression compression)
    {
        return (ImageOptionFlags)compressionOptions[compression];
    }

    #endregion
}
