using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Internal TIFF decoder which is used for the JPEG related tags.
/// </summary>
internal sealed class ITiffMetadata : TiffLoaderBase
{
    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private long jpegOffset;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private long[] qTableOffsets;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private long[] dcTableOffsets;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private long[] acTableOffsets;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private int jpegLength;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private int losslessPredictor;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private int imageWidth;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private int imageHeight;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private int rowsPerStrip;

    /// <summary>
    /// Reserved for internal use.
    /// </summary>
    private TiffDataType[] dataTypes;

    public ITiffMetadata(TiffOptions options, int width, int height, LoadOptions loadOptions)
        : base(options, width, height, loadOptions)
    {
    }

    /// <summary>
    /// Gets the data types list.
    /// </summary>
    public TiffDataType[] Tags()
    {
        return this.dataTypes;
    }

    /// <summary>
    /// Sets the data types list.
    /// </summary>
    /// <param name="types">The data list of type <see cref="TiffDataType"/>.</param>
    public void SetTags(TiffDataType[] types)
    {
        // Tags with an id not listed, or with a value of a different array type, are skipped and
        // leave the matching field as it was.
        this.dataTypes = types;
        for (int i = 0; i < this.dataTypes.Length; i++)
        {
            var typeId = this.dataTypes[i].Id;
            switch (typeId)
            {
                case 519:
                    uint[] temp519 = this.dataTypes[i].Value as uint[];
                    if (temp519 != null)
                    {
                        this.qTableOffsets = new long[temp519.Length];
                        // The uint values are widened into a new long array, so later changes to
                        // the tag value do not reach it.
                        Array.Copy(temp519, this.qTableOffsets, this.qTableOffsets.Length);
                    }
                    break;
                case 520:
                    uint[] temp520 = this.dataTypes[i].Value as uint[];
                    if (temp520 != null)
                    {
                        this.dcTableOffsets = new long[temp520.Length];
                        Array.Copy(temp520, this.dcTableOffsets, this.dcTableOffsets.Length);
                    }

                    break;
                case 521:
                    uint[] temp521 = this.dataTypes[i].Value as uint[];
                    if (temp521 != null)
                    {
                        this.acTableOffsets = new long[temp521.Length];
                        Array.Copy(temp521, this.acTableOffsets, this.acTableOffsets.Length);
                    }

                    break;
                case 513:
                    uint[] temp513 = this.dataTypes[i].Value as uint[];
                    if (temp513 != null)
                    {
                        // Only the first element is used; an empty array throws
                        // IndexOutOfRangeException.
                        this.jpegOffset = temp513[0];
                    }

                    break;
                case 514:
                    uint[] temp514 = this.dataTypes[i].Value as uint[];
                    if (temp514 != null)
                    {
                        this.jpegLength = (int)temp514[0];
                    }

                    break;
                case 515:
                    uint[] temp515 = this.dataTypes[i].Value as uint[];
                    if (temp515 != null)
                    {
                        this.losslessPredictor = (int)temp515[0];
                    }

                    break;
                case 256:
                    ushort[] temp256 = this.dataTypes[i].Value as ushort[];
                    if (temp256 != null)
                    {
                        // Width and height are read from ushort or uint values, rows per strip
                        // only from ushort values; other types leave the previous value.
                        this.imageWidth = temp256[0];
                    }
                    else if (this.dataTypes[i].Value is uint[] width32)
                    {
                        this.imageWidth = (int)width32[0];
                    }

                    break;
                case 257:
                    ushort[] temp257 = this.dataTypes[i].Value as ushort[];
                    if (temp257 != null)
                    {
                        this.imageHeight = temp257[0];
                    }
                    else if (this.dataTypes[i].Value is uint[] height32)
                    {
                        this.imageHeight = (int)height32[0];
                    }

                    break;
                case 0x116:
                    ushort[] temp0X116 = this.dataTypes[i].Value as ushort[];
                    if (temp0X116 != null)
                    {
                        this.rowsPerStrip = temp0X116[0];
                    }

                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the image width value.
    /// </summary>
    public int ImageWidth()
    {
        return this.imageWidth;
    }

    /// <summary>
    /// Returns the image length value.
    /// </summary>
    public int ImageLength()
    {
        return this.imageHeight;
    }

    /// <summary>
    /// Returns the rows per strip value.
    /// </summary>
    public int RowsPerStrip()
    {
        return this.rowsPerStrip;
    }

    /// <summary>
    /// Returns the JPEG data length.
    /// </summary>
    public int JpegLength()
    {
        return this.jpegLength;
    }

    /// <summary>
    /// Returns the JPEG data offset.
    /// </summary>
    public int JpegOffset()
    {
        // The offset must fit in int; the cast keeps only the low 32 bits.
        return (int)this.jpegOffset;
    }

    /// <summary>
    /// Returns the lossless predictor.
    /// </summary>
    public int LosslessPredictor()
    {
        return this.losslessPredictor;
    }

    /// <summary>
    /// Returns the AC table offsets.
    /// </summary>
    public long[] AcTableOffsets()
    {
        return this.acTableOffsets;
    }

    /// <summary>
    /// Returns the DC table offsets.
    /// </summary>
    public long[] DcTableOffsets()
    {
        return this.dcTableOffsets;
    }

    /// <summary>
    /// Returns the quantization table offsets.
    /// </summary>
    public long[] QTableOffsets()
    {
        return this.qTableOffsets;
    }

    public override void ReadPixels(TiffStreamReader reader, Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        IBufferEstimator intermediateLoader;
        // JPEG-compressed data and other data go through different loaders, both starting at
        // jpegOffset.
        if (this.IsJpegCompression())
        {
            intermediateLoader = new TiffPartialPixelLoader4(reader, loader, this.jpegOffset, this);
        }
        else
        {
            intermediateLoader = new TiffArgbTileLoader(reader, loader, this.jpegOffset, this);
        }

        try
        {
            // The loader must implement IRegionSetter and IDisposable, and the load options must
            // implement IProgressReporter, or the casts throw InvalidCastException. The finally
            // block disposes the loader even when loading fails.
            PixelPipeline.LoadRegion(rectangle, (IRegionSetter)intermediateLoader, (IProgressReporter)this.GetLoadOptions());
        }
        finally
        {
            ((IDisposable)intermediateLoader).Dispose();
        }
    }

    public override void ReadRawPixels(TiffStreamReader reader, Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        IBufferEstimator intermediateLoader;
        if (this.IsJpegCompression())
        {
            intermediateLoader = new TiffRawTileLoader(reader, this.jpegOffset, this, rawDataSettings, loader);
        }
        else
        {
            intermediateLoader = new PartialRawTile(reader, this.jpegOffset, this, rawDataSettings, loader);
        }

        try
        {
            // Same casting and disposal rules as ReadPixels.
            PixelPipeline.LoadRegion(rectangle, (IRegionSetter)intermediateLoader, (IProgressReporter)this.GetLoadOptions());
        }
        finally
        {
            ((IDisposable)intermediateLoader).Dispose();
        }
    }
}
