/*
 * Builds a fixed set of baseline TIFF tags for a page. Each hook copies one tag from the source
 * options into its own TiffOptions, which start as no-compression black-and-white options. When
 * the source lacks the tag, the hook falls back to a default, then appends that tag's entry to
 * GetDataTypes. Width and length come from the export bounds rather than the options. Tags are
 * added in whatever order the hooks are called, and since the hook names do not show which tag
 * each writes, each hook is marked below.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal class TiffTagWriter3 : TiffExportBase
{
    private TiffOptions tiffOptions;

    public TiffTagWriter3(RasterImage image, TiffOptions options, Rectangle bounds)
        : base(image, options, bounds)
    {
        // Tags are written into this separate options object, while each hook reads its source
        // values from GetOptions.
        this.SetTiffOptions(new TiffOptions(TiffExpectedFormat.TiffNoCompressionBw));
    }

    protected TiffOptions GetTiffOptions()
    {
        return this.tiffOptions;
    }

    protected void SetTiffOptions(TiffOptions options)
    {
        // Setting the target options to null throws.
        ExceptionGuard.ThrowIfNull(options, StringTable.GetString(1522930929));
        this.tiffOptions = options;
    }

    public override void OnBeginPage()
    {
        TiffOptions target = this.GetTiffOptions();
        // Writes ImageWidth from the bounds width, cast to uint.
        target.ImageWidth = (uint)this.GetBounds().Width;
        var dataType = target.GetTagByType(TiffTags.ImageWidth);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnEndPage()
    {
        TiffOptions target = this.GetTiffOptions();
        // Writes ImageLength from the bounds height.
        target.ImageLength = (uint)this.GetBounds().Height;
        var dataType = target.GetTagByType(TiffTags.ImageLength);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnEndStrip()
    {
        TiffOptions source = this.GetOptions();
        // Writes Compression, using None when the source has no such tag.
        TiffCompressions value = TiffCompressions.None;
        if (source.IsTagPresent(TiffTags.Compression))
        {
            value = source.Compression;
        }

        TiffOptions target = this.GetTiffOptions();
        target.Compression = value;
        var dataType = target.GetTagByType(TiffTags.Compression);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnBeginTile()
    {
        TiffOptions source = this.GetOptions();
        // Writes Photometric, using MinIsWhite by default.
        TiffPhotometrics value = TiffPhotometrics.MinIsWhite;
        if (source.IsTagPresent(TiffTags.Photometric))
        {
            value = source.Photometric;
        }

        TiffOptions target = this.GetTiffOptions();
        target.Photometric = value;
        var dataType = target.GetTagByType(TiffTags.Photometric);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnEndTile()
    {
        TiffOptions source = this.GetOptions();
        // Writes StripOffsets; the default is a single zero offset.
        ulong[] value = new ulong[1];
        if (source.IsTagPresent(TiffTags.StripOffsets))
        {
            value = source.StripOffsets;
        }

        TiffOptions target = this.GetTiffOptions();
        target.StripOffsets = value;
        var dataType = target.GetTagByType(TiffTags.StripOffsets);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnWriteTags()
    {
        TiffOptions source = this.GetOptions();
        // Writes RowsPerStrip; uint.MaxValue is the TIFF default and means the whole image forms
        // one strip.
        uint value = uint.MaxValue;
        if (source.IsTagPresent(TiffTags.RowsPerStrip))
        {
            value = source.RowsPerStrip;
        }

        TiffOptions target = this.GetTiffOptions();
        target.RowsPerStrip = value;
        var dataType = target.GetTagByType(TiffTags.RowsPerStrip);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnWriteDirectory()
    {
        TiffOptions source = this.GetOptions();
        // Writes StripByteCounts, using a single zero count by default.
        ulong[] value = new ulong[1];
        if (source.IsTagPresent(TiffTags.StripByteCounts))
        {
            value = source.StripByteCounts;
        }

        TiffOptions target = this.GetTiffOptions();
        target.StripByteCounts = value;
        var dataType = target.GetTagByType(TiffTags.StripByteCounts);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnWriteFooter()
    {
        TiffOptions source = this.GetOptions();
        // Writes XResolution, using 96 when the tag is absent.
        TiffRational value = new TiffRational(96);
        if (source.IsTagPresent(TiffTags.Xresolution))
        {
            value = source.Xresolution;
        }

        TiffOptions target = this.GetTiffOptions();
        target.Xresolution = value;
        var dataType = target.GetTagByType(TiffTags.Xresolution);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnBeginBlock()
    {
        TiffOptions source = this.GetOptions();
        // Writes YResolution, also using 96 by default.
        TiffRational value = new TiffRational(96);
        if (source.IsTagPresent(TiffTags.Yresolution))
        {
            value = source.Yresolution;
        }

        TiffOptions target = this.GetTiffOptions();
        target.Yresolution = value;
        var dataType = target.GetTagByType(TiffTags.Yresolution);
        this.GetDataTypes().Add(dataType);
    }

    public override void OnWriteSample()
    {
        TiffOptions source = this.GetOptions();
        // Writes ResolutionUnit, using Inch by default, so the 96 defaults above read as 96 per
        // inch.
        TiffResolutionUnits value = TiffResolutionUnits.Inch;
        if (source.IsTagPresent(TiffTags.ResolutionUnit))
        {
            value = source.ResolutionUnit;
        }

        TiffOptions target = this.GetTiffOptions();
        target.ResolutionUnit = value;
        var dataType = target.GetTagByType(TiffTags.ResolutionUnit);
        this.GetDataTypes().Add(dataType);
    }
}
