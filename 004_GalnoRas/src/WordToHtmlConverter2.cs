/*
 * Saves a loaded word-processing document as HTML, either whole or one page at a time. Both paths
 * cast the document to WordDocumentProcessor, so any other IConvertibleDocument throws
 * InvalidCastException, and both build HtmlSaveOptions through CreateSaveOptions. CanSaveTo is
 * built by CreateTargetPairs from several converters' load lists plus EPUB.
 */
using ZenbeMex.Saving;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

#nullable disable
internal sealed partial class WordToHtmlConverter2 : ConversionJob
{
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.CreateTargetPairs(WordProcessingConverter.CanLoad.Concat<FileType>(PresentationFormats2.CanLoad).Concat<FileType>(TxtLoadConverter.CanLoad).Concat<FileType>(ChmFileHandler.CanLoad).Concat<FileType>((IEnumerable<FileType>) new FileType[1]
  {
    EBookFileType.Epub
  }));

  protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default (CancellationToken))
  {
    WordDocumentProcessor processor = (WordDocumentProcessor) document;
    HtmlSaveOptions options = WordToHtmlConverter2.CreateSaveOptions(processor.GetDocument());
    processor.GetDocument().Save(output, (SaveOptions) options);
  }

  protected override void WriteOutputPage(
    IConvertibleDocument document,
    Stream output,
    int pageNumber,
    CancellationToken cancellationToken = default (CancellationToken))
  {
    WordDocumentProcessor processor = (WordDocumentProcessor) document;
    HtmlSaveOptions options = WordToHtmlConverter2.CreateSaveOptions(processor.GetDocument());
    // pageNumber is 1-based while ExtractPages takes a 0-based start, so page 1 extracts index 0,
    // with a count of one page.
    processor.GetDocument().ExtractPages(pageNumber - 1, 1).Save(output, (SaveOptions) options);
  }
}
