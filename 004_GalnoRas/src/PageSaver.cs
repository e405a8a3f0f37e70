/*
 * Saves one page of a multi-page TIFF document to a stream, and lists the conversion pairs it
 * supports.
 */
using System.Linq;

internal sealed class PageSaver : ConversionJob
{
    /// <summary>
    /// The source types are the load lists of four image loaders plus Svgz and Svg.
    /// ConversionJob.axch turns them into the pairs.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.axch(ImageConverter4.CanLoad.Concat(EpsLoader.CanLoad).Concat(HeicLoadHandler.CanLoad).Concat(IcoFileLoader.CanLoad).Concat(new GalnoRas.Conversion.FileTypes.FileType[] { GalnoRas.Conversion.FileTypes.ImageFileType.Svgz, GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Svg }));

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default)
    {
        if (!object.Equals(document.FileType(), GalnoRas.Conversion.FileTypes.ImageFileType.Tiff) && !object.Equals(document.FileType(), GalnoRas.Conversion.FileTypes.ImageFileType.Tif))
        {
            throw new System.NotSupportedException("Saving by page is only supported when converting multi page Tiff");
        }

        // pageNumber is one-based, so page 1 saves Frames[0]. The save options are built by azpx
        // from the same image.
        ImageFrameSource source = (ImageFrameSource)(object)document;
        ((SelneNo.FileFormats.Tiff.TiffImage)source.brsy()).Frames[pageNumber - 1].Save(output, (SelneNo.ImageOptionsBase)azpx(source.brsy()));
    }
}
