/*
 * Saves a loaded DjVu document as images. The whole document can only be written as one TIFF,
 * while a single page is written by SavePage and then passed to ImageConverter with this job's
 * options. Both write paths cast the document to DjvuDocumentLoader, so any other document type
 * fails with InvalidCastException.
 */
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed partial class DocumentImageSaver : ConversionJob
{
    /// <summary>
    /// Pairs the formats in ImageLoadFormats.CanLoad with the fifteen target formats listed here,
    /// although WriteOutput accepts only Tif and Tiff among them.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageLoadFormats.CanLoad, new FileType[]
    {
  ImageFileType.Tiff,
  ImageFileType.Tif,
  ImageFileType.Jpeg,
  ImageFileType.Jpg,
  ImageFileType.Png,
  ImageFileType.Gif,
  ImageFileType.Bmp,
  ImageFileType.Ico,
  ImageFileType.Psd,
  ImageFileType.Webp,
  ImageFileType.Jp2,
  ImageFileType.Emf,
  ImageFileType.Wmf,
  ImageFileType.Jfif,
  ImageFileType.J2k
    });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        DjvuDocumentLoader loader = (DjvuDocumentLoader)document;
        // Both TIFF spellings are checked because either can be the requested format, and every
        // other target is rejected before anything is written to output.
        if ((GalnoRas.Conversion.Contracts.Enumeration)this.GetQuavaLioptions().Format != (GalnoRas.Conversion.Contracts.Enumeration)ImageFileType.Tif && (GalnoRas.Conversion.Contracts.Enumeration)this.GetQuavaLioptions().Format != (GalnoRas.Conversion.Contracts.Enumeration)ImageFileType.Tiff)
        {
            throw new NotSupportedException("Saving complete document is only supported when converting to tiff");
        }

        // Requests LZW-compressed RGBA TIFF output, and DjvuMultiPageOptions are attached before
        // the loader's image is saved to output.
        SelneNo.ImageOptions.TiffOptions tiffOptions = new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffLzwRgba);

        SelneNo.ImageOptionsBase imageSaveOptions;
        imageSaveOptions = tiffOptions;
        imageSaveOptions.MultiPageOptions = new SelneNo.ImageOptions.DjvuMultiPageOptions();
        ((SelneNo.Image)loader.GetImage()).Save(output, imageSaveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default)
    {
        DjvuDocumentLoader loader = (DjvuDocumentLoader)document;
        SavePage(loader, pageNumber, output);
        // ConvertImage gets the same stream only after SavePage has written the page into it.
        ImageConverter.ConvertImage(output, (GalnoRas.Conversion.Options.Convert.ImageQuavaLioptions)this.GetQuavaLioptions());
    }
}
