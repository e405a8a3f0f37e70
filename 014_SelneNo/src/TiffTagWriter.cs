/*
 * Writes TIFF tags by walking the tags from an ITiffTagSource and calling the matching hook on an
 * ImageConverterBase for each one. It then stores the converter's resulting tag set into the
 * TiffOptions. CreateWriter derives both the tag source and the converter from the same options.
 * With common processing on, tags that the options already define are skipped, so the options take
 * priority over the source.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffTagWriter
{
    /// <summary>
    /// Receives every hook call from WriteTags and produces the final tag list; it is never null
    /// after construction.
    /// </summary>
    private readonly ImageConverterBase _sparseTiffRootDirectory;
    private readonly ITiffTagSource _tiffExtraTags;
    /// <summary>
    /// When true, tags already present in the options are skipped instead of being dispatched.
    /// </summary>
    private readonly bool _commonProcessing;

    /// <summary>
    /// A null tag source is replaced by DefaultTagSource, so WriteTags always has tags to
    /// enumerate; a null converter throws at once.
    /// </summary>
    public TiffTagWriter(ImageConverterBase sparseTiffRootDirectory, ITiffTagSource tiffExtraTags = null, bool commonProcessing = true)
    {
        if (sparseTiffRootDirectory == null)
        {
            throw new ArgumentNullException(nameof(sparseTiffRootDirectory));
        }

        _commonProcessing = commonProcessing;
        _sparseTiffRootDirectory = sparseTiffRootDirectory;
        _tiffExtraTags = tiffExtraTags ?? new DefaultTagSource();
    }

    public static TiffTagWriter CreateWriter(
        SelneNo.RasterImage image,
        Rectangle imageRectangle,
        TiffOptions rootOptions,
        bool commonProcessing)
    {
        // The tag source and the converter both come from rootOptions; the converter also gets the
        // image and the rectangle to export.
        var extraTags = TiffCodecFactory3.Create(rootOptions);

        var rootDirectory = TiffExporterFactory.CreateTiffExporter(rootOptions, image, imageRectangle);

        return new TiffTagWriter(rootDirectory, extraTags, commonProcessing);
    }

    /// <summary>
    /// Throws for null options. Hooks run in the order the tag source yields tags, and all of them
    /// run before batk is called. Tags with no case below are ignored.
    /// </summary>
    public void WriteTags(TiffOptions rootDirectory, bool needAddExtTags)
    {
        if (rootDirectory == null)
        {
            throw new ArgumentNullException(nameof(rootDirectory));
        }

        foreach (var tag in this._tiffExtraTags.GetTags())
        {
            // With common processing off, every tag is dispatched even when the options already
            // define it.
            if (_commonProcessing && rootDirectory.IsTagPresent(tag))
            {
                continue; /* that tags already exists in TiffOptions */
            }

            switch (tag)
            {
                // required tags
                case TiffTags.SubFileType:
                    _sparseTiffRootDirectory.OnBeforeWrite();
                    break;
                case TiffTags.OsubfileType:
                    _sparseTiffRootDirectory.OnAfterWrite();
                    break;
                case TiffTags.ImageWidth:
                    _sparseTiffRootDirectory.OnBeginPage();
                    break;
                case TiffTags.ImageLength:
                    _sparseTiffRootDirectory.__n1deed08c905b43a8225f4d53();
                    break;
                case TiffTags.BitsPerSample:
                    _sparseTiffRootDirectory.OnBeginStrip();
                    break;
                case TiffTags.Compression:
                    _sparseTiffRootDirectory.OnEndStrip();
                    break;
                case TiffTags.Photometric:
                    _sparseTiffRootDirectory.OnBeginTile();
                    break;
                case TiffTags.StripOffsets:
                    _sparseTiffRootDirectory.OnEndTile();
                    break;
                case TiffTags.Orientation:
                    _sparseTiffRootDirectory.__neffc7b4b61f21d51d703d585();
                    break;
                case TiffTags.SamplesPerPixel:
                    _sparseTiffRootDirectory.OnEndDirectory();
                    break;
                case TiffTags.RowsPerStrip:
                    _sparseTiffRootDirectory.OnWriteHeader();
                    break;
                case TiffTags.StripByteCounts:
                    _sparseTiffRootDirectory.OnWriteFooter();
                    break;
                case TiffTags.Xresolution:
                    _sparseTiffRootDirectory.OnWriteTag();
                    break;
                case TiffTags.Yresolution:
                    _sparseTiffRootDirectory.OnWriteValue();
                    break;
                case TiffTags.PlanarConfig:
                    _sparseTiffRootDirectory.OnFlush();
                    break;
                case TiffTags.ResolutionUnit:
                    _sparseTiffRootDirectory.OnReset();
                    break;
                case TiffTags.ColorMap:
                    _sparseTiffRootDirectory.OnValidate();
                    break;

                // tags for tiled images
                case TiffTags.TileWidth:
                    _sparseTiffRootDirectory.OnCommit();
                    break;
                case TiffTags.TileLength:
                    _sparseTiffRootDirectory.__nabb0994c46ee19129a3e90a4();
                    break;
                case TiffTags.TileOffsets:
                    _sparseTiffRootDirectory.OnClose();
                    break;
                case TiffTags.TileByteCounts:
                    _sparseTiffRootDirectory.__nfea6c47ce222db25fd103809();
                    break;
            }
        }

        // Replaces the options' Tags with the result of batk and passes needAddExtTags through.
        rootDirectory.Tags = _sparseTiffRootDirectory.batk(needAddExtTags);
    }
}
