using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// This class performs loading etc. of Tiff image stored using strips.
/// </summary>
/// <remarks>
/// See <a href="http://www.awaresystems.be/imaging/tiff/tifftags/strip_encoding_tags.html">Strip Encoding Tags</a>
/// for the related tags.
/// </remarks>
internal sealed partial class TiffTileLoader : TiffRasterizer
{
    /// <summary>
    /// The TIFF image descriptor.
    /// </summary>
    private readonly TiffImageLoaderBase _image;

    /// <summary>
    /// The destination pixels loader
    /// </summary>
    private readonly IPartialArgb32PixelLoader _destPixelsLoader;

    /// <summary>
    /// The data streams
    /// </summary>
    private readonly TiffStripReader[] _dataStreams;

    /// <summary>
    /// The number of bytes per object.
    /// </summary>
    private readonly int _bytesPerObject;

    private readonly Rectangle _region;

    private readonly int _pixelSize;

    /// <summary>
    /// Per-plane CMYK maps built from the TIFF data.
    /// </summary>
    readonly int[][] _cMYKMaps;

    /// <summary>
    /// The load options
    /// </summary>
    private readonly LoadOptions _loadOptions;

    private readonly IRegionReader _cmykToRgbTransform;

    private int _rowNum;

    private IPositionCounter _buffer;

    private int _pixelSizeInBits;

    private bool _yCBCrFlag;

    private YCbCrSubsampledImage _allStripes;

    private bool _isArgb64;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffTileLoader"/> class.
    /// </summary>        
    /// <param name="image">
    /// The image. 
    /// </param>
    /// <param name="dataStream">
    /// The data stream.
    /// </param>
    /// <param name="destPixelsLoader">RowData loader</param>
    /// <param name="area">The initial image area</param>
    /// <param name="bitReverseTable">
    /// The bit reverse table. 
    /// </param>
    public TiffTileLoader(TiffImageLoaderBase image, TiffStreamReader dataStream, IPartialArgb32PixelLoader destPixelsLoader, Rectangle area, BlockKind bitReverseTable)
        : base(image.asny(), bitReverseTable)
    {
        _region = area;
        _destPixelsLoader = destPixelsLoader;
        _image = image;

        var stripOffsets = image.asny().aodj(TiffTags.StripOffsets);

        var stripByteCounts = image.asny().aodj(TiffTags.StripByteCounts);

        _bytesPerObject = image.zhv();

        int rowsPerStrip = 0;

        // Strips are grouped per plane count, and each group gets its own strip reader.
        int nrPlanes = this.GetTiffData().yxv;

        // Bytes per pixel, rounded up. For example, 12 bits per sample across 3 planes gives (36 +
        // 7) / 8 = 5.
        this._pixelSize = (_image.asnx() * nrPlanes + 7) / 8;

        rowsPerStrip = this.GetTiffData().yxw;
        // The offset and byte-count arrays must split evenly into groups; otherwise a TIFF error
        // is thrown.
        var stripsCount = stripOffsets.Length / rowsPerStrip;
        if ((stripOffsets.Length % rowsPerStrip) != 0)
        {
            throw new TiffImageException(string.Format(StringTable.DecodeString(2109497078), stripOffsets.Length, image.asny().SamplesPerPixel));
        }
        if (stripByteCounts.Length % rowsPerStrip != 0)
        {
            throw new TiffImageException(string.Format(StringTable.DecodeString(2109496882), stripByteCounts.Length, image.asny().SamplesPerPixel));
        }
        
        _dataStreams = new TiffStripReader[rowsPerStrip];

        // Group i takes the consecutive offsets and counts from i·stripsCount onward.
        for (int i = 0; i < rowsPerStrip; i++)
        {
            stripOffsets = new uint[stripsCount];
            stripByteCounts = new uint[stripsCount];

            Array.Copy(image.asny().aodj(TiffTags.StripOffsets), i * stripsCount, stripOffsets, 0, stripsCount);
            Array.Copy(image.asny().aodj(TiffTags.StripByteCounts), i * stripsCount, stripByteCounts, 0, stripsCount);
            _dataStreams[i] = new TiffStripReader(dataStream, image.asny(), image.zhs(), stripOffsets, stripByteCounts, _bytesPerObject);
        }

        _cMYKMaps = LoadSource.zhr(this.GetTiffData());

        LoadOptions loadOptions = image.GetLoadOptions();
        this._loadOptions = loadOptions;

        SetUseArgb64(TiffRasterizer.CanLoadAsArgb64(_destPixelsLoader, (LoadSource)_image));

        // ICC conversion is prepared when no load options are given or when the options request
        // it; otherwise the transform stays null.
        if (loadOptions == null || loadOptions.UseIccProfileConversion)
        {
            _cmykToRgbTransform = this.CreateLoader(this.GetTiffData(), area, loadOptions);
        }
    }

    private bool GetUseArgb64()
    {
        return _isArgb64;
    }

    private void SetUseArgb64(bool value)
    {
        _isArgb64 = value;
    }

    /// <summary>
    /// The overridden read decoded line method.
    /// </summary>
    /// <param name="area">The area.</param>
    public override void SetRegion(Rectangle area)
    {
        // YCbCr data that is not JPEG-compressed needs its own subsampled loading path.
        if (this.GetTiffData().yxr == TiffPhotometrics.Ycbcr
            && _image.asnz() != TiffCompressions.Jpeg
            && _image.asnz() != TiffCompressions.Ojpeg)
        {
            // complete image loading for Ycbcr photometric only
            LoadYCbCrRegion(area);
            return;
        }
        LoadRegion(area);
    }

    public override ulong GetRequiredBytes()
    {
        // Eight bytes per pixel for ARGB64 output, four bytes for ARGB32.
        return (ulong)(GetUseArgb64() ? 8 : 4);
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (_cmykToRgbTransform != null)
        {
            _cmykToRgbTransform.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private sealed class StripInfo
    {
        public int startRow;
        public int rowCount;
    }
}
