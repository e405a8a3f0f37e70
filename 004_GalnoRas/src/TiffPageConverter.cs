/*
 * Conversion job that pairs image source types with spreadsheet targets and writes single pages of
 * multipage TIFF files. For each requested page it selects the TIFF frame and saves it as PNG into
 * a memory stream. SaveConvert then writes that PNG to the output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using GalnoRas.Conversion.FileTypes;

internal sealed partial class TiffPageConverter : ConversionJob
{
    private readonly ImageToWordConverter _xlTiffConverter;

    /// <summary>
    /// Built by pairing each type loadable by the four image loaders, concatenated in order, with
    /// the listed spreadsheet targets.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(ImageConverter4.CanLoad
        .Concat(EpsLoader.CanLoad)
        .Concat(HeicLoadHandler.CanLoad)
        .Concat(IcoFileLoader.CanLoad), new FileType[] { SpreadsheetFileType.Xls, SpreadsheetFileType.Xlsx, SpreadsheetFileType.Xlsm, SpreadsheetFileType.Xlsb,
        SpreadsheetFileType.Csv,
        SpreadsheetFileType.Ods,
        SpreadsheetFileType.Xltx,
        SpreadsheetFileType.Xltm,
        SpreadsheetFileType.Garvira,
        SpreadsheetFileType.Xlam });

    public TiffPageConverter(ConverterOptions config) : base(config)
    {
        // Created once per job from the output settings and options that are available at
        // construction time.
        _xlTiffConverter = new ImageToWordConverter(GetOutputSettings(), GetQuavaLioptions());
    }

    protected override void WriteOutputPage(IConvertibleDocument source, Stream outputStream, int pageNumber, CancellationToken cancellationToken = default)
    {
        // Any source type other than Tiff or Tif is rejected before the cast to a TIFF image,
        // which would otherwise fail.
        if (!Equals(source.FileType(), ImageFileType.Tiff) &&
            !Equals(source.FileType(), ImageFileType.Tif))
        {
            throw new System.NotSupportedException("Saving by page is only supported when converting multipage Tiff");
        }

        // select page from tiff to convert
        TiffFrame currentPage = ((TiffImage)((ImageFrameSource)source).GetImage()).Frames[pageNumber - 1];

        using (Stream stream = new MemoryStream())
        {
            // The frame is encoded as PNG with an alpha channel before SaveConvert writes it out.
            currentPage.Save(stream, new PngOptions() { ColorType = PngColorType.TruecolorWithAlpha });

            // The memory stream is disposed when this block ends, so SaveConvert must finish using
            // it before it returns.
            SaveConvert(outputStream, stream);
        }
    }
}
