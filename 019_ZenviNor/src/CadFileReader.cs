/*
 * Opens a metafile stream, classifies it as WMF, placeable WMF or one of the EMF variants, and
 * reads the matching header once in the constructor. EMF-based formats fill the document object;
 * WMF formats fill the optional placeable header and then the standard header, so only one of
 * those two paths leaves its fields non-null. The stream position after the headers is kept as the
 * data offset for the record parser and writer that later receive this reader. DPI, bounds and
 * sizes are then answered by switching on the detected format.
 */
using System;
using System.IO;

internal sealed class CadFileReader
{
    private readonly Stream stream;
    private readonly CadFormat format;
    /// <summary>
    /// Set only for WMF formats; stays null for EMF-based files.
    /// </summary>
    private FileHeader7 header;
    /// <summary>
    /// Set only when the format is placeable WMF.
    /// </summary>
    private BlockHeader3 placeableHeader;
    /// <summary>
    /// Set only for EMF-based formats.
    /// </summary>
    private BinaryDocument document;
    /// <summary>
    /// Stream position just past all headers, where the records begin.
    /// </summary>
    private int dataOffset;
    public static readonly FloatRect DefaultBounds = new FloatRect(0f, 0f, 1280f, 1024f);
    /// <summary>
    /// Cache for bounds taken from the records of a plain WMF; starts empty.
    /// </summary>
    private FloatRect bounds = FloatRect.Empty;
    /// <summary>
    /// Static, so SetDefaultSize changes it for every instance.
    /// </summary>
    private static FloatPoint defaultSize = new FloatPoint(1280f, 1024f);
    public CadFileReader(Stream stream)
    {
        this.stream = stream;
        // Classification must come before ReadHeader, because every branch there depends on the
        // format.
        format = ImageFormatDetector.ClassifyMetafile(stream);
        ReadHeader();
    }
    private void ReadHeader()
    {
        // Headers are read from the start, whatever position classification left the stream at.
        stream.Position = 0L;
        // The reader is left undisposed; disposing it would close the shared stream that GetStream
        // still hands out.
        var reader = new BinaryReader(stream);
        if (IsEmfBased())
        {
            document = new BinaryDocument();
            document.emnz(reader);
        }
        else
        {
            // The placeable header precedes the standard WMF header, so it has to be consumed
            // first.
            if (IsPlaceableWmf())
            {
                placeableHeader = new BlockHeader3();
                placeableHeader.Read(reader);
            }
            header = new FileHeader7();
            header.ReadHeader(reader);
        }
        // Whatever the format, this is the offset after the last header read.
        dataOffset = (int)stream.Position;
    }
    internal Stream GetStream()
    {
        return stream;
    }
    internal int GetDataOffset()
    {
        return dataOffset;
    }
    internal CadFormat GetFormat()
    {
        return format;
    }
    internal bool IsPlaceableWmf()
    {
        return format == CadFormat.PlaceableWmf;
    }
    internal bool IsEmf()
    {
        return format == CadFormat.Emf;
    }
    internal bool IsEmfPlusOnly()
    {
        return format == CadFormat.EmfPlusOnly;
    }
    internal bool IsEmfPlusDual()
    {
        return format == CadFormat.EmfPlusDual;
    }
    internal bool IsEmfPlus()
    {
        if (IsEmfPlusOnly())
            return true;
        return IsEmfPlusDual();
    }
    internal bool IsEmfBased()
    {
        if (IsEmf())
            return true;
        return IsEmfPlus();
    }
    internal float GetDpiX()
    {
        // Both WMF kinds take their resolution from GetPlaceableDpi; EMF kinds ask the document.
        switch(format)
        {
            case CadFormat.Wmf:
            case CadFormat.PlaceableWmf:
                return GetPlaceableDpi();
            case CadFormat.Emf:
            case CadFormat.EmfPlusOnly:
            case CadFormat.EmfPlusDual:
                return document.emoe();
            default:
                throw new InvalidOperationException(@"All known file formats was processed, but drawing version is still unknown");
        }
    }
    internal float GetDpiY()
    {
        switch (format)
        {
            case CadFormat.Wmf:
            case CadFormat.PlaceableWmf:
                return GetPlaceableDpi();
            case CadFormat.Emf:
            case CadFormat.EmfPlusOnly:
            case CadFormat.EmfPlusDual:
                return document.emof();
            default:
                throw new InvalidOperationException(@"All known file formats was processed, but drawing version is still unknown");
        }
    }
    public FloatRect GetBounds()
    {
        switch(format)
        {
            case CadFormat.Wmf:
                return ComputeRecordBounds();
            case CadFormat.PlaceableWmf:
                // A placeable header with no positive extent falls back to the fixed 1280 by 1024
                // rectangle.
                if (placeableHeader.HasPositiveExtent())
                    return placeableHeader.GetBounds();
                return DefaultBounds;
            case CadFormat.Emf:
            case CadFormat.EmfPlusOnly:
            case CadFormat.EmfPlusDual:
                return document.emoc();
            default:
                throw new InvalidOperationException(@"All known file formats was processed, but drawing version is still unknown");
        }
    }
    public FloatPoint GetSize()
    {
        return GetBounds().GetSize();
    }
    public FloatPoint GetSizeInPoints()
    {
        var sz = GetSize();
        // Each axis is converted with its own DPI, so unequal X and Y resolutions give unequal
        // scaling.
        return new FloatPoint((float)UnitConverter3.PixelsToPointsAtDpi(sz.GetX(), GetDpiX()), (float)UnitConverter3.PixelsToPointsAtDpi(sz.GetY(), GetDpiY()));
    }
    internal int GetSectorSize()
    {
        // EMF-based files have no WMF header, so 0 is returned instead of touching the null
        // header.
        if(IsEmfBased())
            return 0;
        return header.GetSectorSize();
    }
    public static FloatPoint GetDefaultSize()
    {
        return defaultSize;
    }
    public static void SetDefaultSize(FloatPoint value)
    {
        defaultSize = value;
    }
    private float GetPlaceableDpi()
    {
        // Only a placeable header supplies a resolution; plain WMF falls back to 96.
        if(IsPlaceableWmf())
            return placeableHeader.GetCode();
        return 96f;
    }
    private FloatRect ComputeRecordBounds()
    {
        if(bounds.HasPositiveArea())
        {
            // The parser reads the records through this reader, and the cache it fills supplies
            // the bounds.
            var parser = new RecordStreamParser();
            var cache = new LoaderCache(parser);
            parser.Initialize(this, cache, new BoolState());
            bounds = cache.GetBounds();
        }
        return bounds;
    }
    public byte[] GetRecordData()
    {
        // Record data exists only for WMF formats; EMF-based files yield null.
        if(IsEmfBased())
            return null;
        var writer = new MemoryWriter();
        // No cache is passed here, unlike the bounds parse.
        writer.Initialize(this, null, new BoolState());
        return writer.ckrc();
    }
}
