/*
 * Holds image export options as plain fields with getters and setters. The defaults are quality
 * 95, colour model Color, Standard subsampling, frame size 8, processing mode Color00FFFFFF, and
 * fresh quant table and app marker objects. Apart from SetQuality, which enforces 0 to 100, the
 * setters accept any value and check no combinations. Validate checks those combinations and
 * throws ArgumentException on the first rule broken. When the compression method is ArchiveA or
 * ArchiveB, the settings must have no clip source, a colour model other than Transparent, and a
 * compression kind other than Jpeg2000 or Jbig2. Any clip source must have at least one named
 * field, and its two names must differ.
 */
using System;

internal sealed class ImageExportSettings
{
    private Certificate sink;
    private FieldDescriptor clipSource;
    private int startX;
    private int startY;
    private int startZ;
    private ImageKind2 compressionKind;
    private ImageMode colorModel = ImageMode.Color;
    /// <summary>
    /// Kept within 0 to 100 inclusive by SetQuality.
    /// </summary>
    private int quality = 95;
    private bool hasRegions;
    private PdfComplianceLevel compressionMethod;
    /// <summary>
    /// Created up front, so GetQuantTables returns an object even if SetQuantTables is never
    /// called.
    /// </summary>
    private ValueWrapper quantTables = new ValueWrapper();
    private bool tiled;
    private bool progressive;
    /// <summary>
    /// Has no setter; callers add markers by changing the returned table in place.
    /// </summary>
    private CaseInsensitiveTable appMarkers = new CaseInsensitiveTable();
    private SubsamplingMode subsampling = SubsamplingMode.Standard;
    private ArgbColor processingMode = ArgbColor.Color00FFFFFF;
    private IFilterMatcher imageFormat;
    /// <summary>
    /// The setter accepts any value, including 0.
    /// </summary>
    private uint frameSize = 8u;

    public ImageExportSettings()
        {}

    public void Validate()
    {
            // The compression rules apply only when IsCompressed is true.
            if (this.IsCompressed())
            {
                if (this.HasClipSource())
                    throw new System.ArgumentException(StringTable.GetString(1522553249));
                if (this.GetColorModel() == ImageMode.Transparent)
                    throw new System.ArgumentException(StringTable.GetString(1522552884));
                if (this.GetCompressionKind() == ImageKind2.Jpeg2000 || this.GetCompressionKind() == ImageKind2.Jbig2)
                    throw new System.ArgumentException(StringTable.GetString(1522553080));
            }
            // Without a clip source, no further checks run.
            if (this.clipSource == null)
                return;
            // At least one of the key name and the display name must have text.
            if (!GeneralUtils.HasText(this.clipSource.GetKeyName()) && !GeneralUtils.HasText(this.clipSource.GetDisplayName()))
                throw new System.ArgumentException(StringTable.GetString(1522553006));
            // The names are compared with string ==, which is ordinal and case-sensitive, so key
            // "a" with display "A" passes.
            if (this.clipSource.GetKeyName() == this.clipSource.GetDisplayName())
                throw new System.ArgumentException(StringTable.GetString(1522553654));
    }

    public int GetStartX()
    {
        return this.startX;
    }

    public void SetStartX( int value)
    {
        this.startX = value;
    }

    public int GetStartY()
    {
        return this.startY;
    }

    public void SetStartY( int value)
    {
        this.startY = value;
    }

    public int GetStartZ()
    {
        return this.startZ;
    }

    public void SetStartZ( int value)
    {
        this.startZ = value;
    }

    public ImageMode GetColorModel()
    {
        return this.colorModel;
    }

    public void SetColorModel( ImageMode value)
    {
        this.colorModel = value;
    }

    public ImageKind2 GetCompressionKind()
    {
        return this.compressionKind;
    }

    public void SetCompressionKind( ImageKind2 value)
    {
        this.compressionKind = value;
    }

    public int GetQuality()
    {
        return this.quality;
    }

    public void SetQuality( int value)
    {
            // 0 and 100 are accepted. A rejected value leaves the previous quality in place.
            if (value < 0 || value > 100)
                throw new System.ArgumentException(StringTable.GetString(1522930929));
            this.quality = value;
    }

    public bool GetHasRegions()
    {
        return this.hasRegions;
    }

    public void SetHasRegions( bool value)
    {
        this.hasRegions = value;
    }

    public PdfComplianceLevel GetCompressionMethod()
    {
        return this.compressionMethod;
    }

    public void SetCompressionMethod( PdfComplianceLevel value)
    {
        this.compressionMethod = value;
    }

    public ValueWrapper GetQuantTables()
    {
        return this.quantTables;
    }

    public void SetQuantTables( ValueWrapper value)
    {
        this.quantTables = value;
    }

    /// <summary>
    /// Only ArchiveA and ArchiveB count as compressed; every other level returns false.
    /// </summary>
    public bool IsCompressed()
    {
        switch (this.GetCompressionMethod())
        {
            case PdfComplianceLevel.ArchiveA:
            case PdfComplianceLevel.ArchiveB:
                return true;
            default:
                return false;
        }
    }

    public FieldDescriptor GetClipSource()
    {
        return this.clipSource;
    }

    public void SetClipSource( FieldDescriptor value)
    {
        this.clipSource = value;
    }

    internal bool HasClipSource()
    {
        return this.clipSource != null;
    }

    public ArgbColor GetProcessingMode()
    {
        return this.processingMode;
    }

    public void SetProcessingMode( ArgbColor value)
    {
        this.processingMode = value;
    }

    public bool IsProgressive()
    {
        return this.progressive;
    }

    public void SetProgressive( bool value)
    {
        this.progressive = value;
    }

    public Certificate GetSink()
    {
        return this.sink;
    }

    public void SetSink( Certificate value)
    {
        this.sink = value;
    }

    public bool IsTiled()
    {
        return this.tiled;
    }

    public void SetTiled( bool value)
    {
        this.tiled = value;
    }

    public CaseInsensitiveTable GetAppMarkers()
    {
        return this.appMarkers;
    }

    public SubsamplingMode GetSubsampling()
    {
        return this.subsampling;
    }

    public void SetSubsampling( SubsamplingMode value)
    {
            this.subsampling = value;
    }

    public IFilterMatcher GetImageFormat()
    {
        return this.imageFormat;
    }

    public void SetImageFormat( IFilterMatcher value)
    {
        this.imageFormat = value;
    }

    public uint GetFrameSize()
    {
        return this.frameSize;
    }

    public void SetFrameSize( uint value)
    {
            this.frameSize = value;
    }
}
