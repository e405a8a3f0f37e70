using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.Sources;
using Aspose.PSD.Xmp;

/// <summary>
/// Represents additional information about jpeg file stream.
/// </summary>
internal sealed class LoadResult
{
    private int _width;
    private int _height;
    private PixelFormat _pixelFormat;
    private JpegRawDataLoader _colorType;
    private StreamSource _primaryStream;
    private StreamSource _secondaryStream;
    private JFIFData _jfif;
    private JpegExifData _exif;
    private XmpPacketWrapper _xmp;
    private string _text;
    private Dictionary<Aspose.PSD.FileFormats.Jpeg.Constants.JpegMarkers, List<int>> _markerMap;

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    public int Width
    {
        get => _width;
        set => _width = value;
    }

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    public int Height
    {
        get => _height;
        set => _height = value;
    }

    /// <summary>
    /// Gets or sets jpeg file pixel format.
    /// </summary>
    public PixelFormat PixelFormat
    {
        get => _pixelFormat;
        set => _pixelFormat = value;
    }

    /// <summary>
    /// Gets or sets the raw data loader.
    /// </summary>
    public JpegRawDataLoader ColorType
    {
        get => _colorType;
        set => _colorType = value;
    }

    /// <summary>
    /// Gets or sets jpeg file data stream source.
    /// </summary>
    public StreamSource PrimaryStream
    {
        get => _primaryStream;
        set => _primaryStream = value;
    }

    /// <summary>
    /// Gets or sets the secondary stream source.
    /// </summary>
    public StreamSource SecondaryStream
    {
        get => _secondaryStream;
        set => _secondaryStream = value;
    }

    /// <summary>
    /// Gets or sets jpeg file jfif data.
    /// </summary>
    public JFIFData Jfif
    {
        get => _jfif;
        set => _jfif = value;
    }

    /// <summary>
    /// Gets or sets jpeg file exif data.
    /// </summary>
    public JpegExifData Exif
    {
        get => _exif;
        set => _exif = value;
    }

    /// <summary>
    /// Gets or sets jpeg file xmp data.
    /// </summary>
    public XmpPacketWrapper Xmp
    {
        get => _xmp;
        set => _xmp = value;
    }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    public string Text
    {
        get => _text;
        set => _text = value;
    }

    /// <summary>
    /// Gets or sets the positions of jpeg markers.
    /// </summary>
    public Dictionary<Aspose.PSD.FileFormats.Jpeg.Constants.JpegMarkers, List<int>> MarkerMap
    {
        get => _markerMap;
        set => _markerMap = value;
    }
}
