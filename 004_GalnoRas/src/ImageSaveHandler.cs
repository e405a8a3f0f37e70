/*
 * Converts word-processing, presentation, text and CHM inputs to image formats by saving the
 * loaded words document with image save options. CanSaveTo pairs the loadable types of those four
 * converters with twenty image target types. WriteOutput saves the whole document to one stream.
 * WriteOutputPage saves a single page and then passes the stream to ImageConverter with the job's
 * image options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZenbeMex.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed partial class ImageSaveHandler : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(
        WordProcessingConverter.CanLoad.Concat(PresentationFormats2.CanLoad).Concat(TxtLoadConverter.CanLoad).Concat(ChmFileHandler.CanLoad),
        new FileType[]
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
            ImageFileType.Dcm,
            ImageFileType.Dicom,
            ImageFileType.Emz,
            ImageFileType.Wmz,
            ImageFileType.Tga,
            ImageFileType.Jfif,
            ImageFileType.J2k
        });

    protected override void WriteOutput(IConvertibleDocument doc, Stream outputStream, CancellationToken cancellationToken = default(CancellationToken))
    {
        // A document with more than one page can be saved whole only to Tif or Tiff. A one-page
        // document passes this check for any target format.
        if (GetQuavaLioptions().Format != ImageFileType.Tif && GetQuavaLioptions().Format != ImageFileType.Tiff && doc.PageCount() > 1)
        {
            throw new NotSupportedException("Saving complete document is only supported when converting to tiff");
        }

        // The cast requires a WordDocumentProcessor and throws InvalidCastException for any other
        // document type.
        WordDocumentProcessor wordDocument = (WordDocumentProcessor)doc;
        ImageSaveOptions saveOptions = GetSaveOptions(wordDocument.GetWordsDocument());

        wordDocument.GetWordsDocument().Save(outputStream, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument doc, Stream outputStream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        WordDocumentProcessor wordDocument = (WordDocumentProcessor)doc;
        ImageSaveOptions saveOptions = GetSaveOptions(wordDocument.GetWordsDocument());
        // pageNumber counts from 1, but PageSet takes an index that counts from 0, so page 1
        // selects index 0.
        saveOptions.PageSet = new PageSet(pageNumber - 1);
        wordDocument.GetWordsDocument().Save(outputStream, saveOptions);
        ImageConverter.ConvertImage(outputStream, (ImageQuavaLioptions)(object)GetQuavaLioptions());
    }

}
