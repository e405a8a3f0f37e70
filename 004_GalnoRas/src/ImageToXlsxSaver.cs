/*
 * Turns an SVG-loaded document into an XLSX workbook whose first worksheet holds the image as one
 * picture at row 0, column 0. CanSaveTo pairs every type SvgLoader can load with Xlsx. Only
 * whole-document output works, because the per-page method throws.
 */
using Aspose.Cells;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

internal sealed class ImageToXlsxSaver : ConversionJob
{
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(SvgLoader.CanLoad, (IEnumerable<FileType>) new FileType[] { SpreadsheetFileType.Xlsx });

  protected override void WriteOutput(IConvertibleDocument @this, Stream page, CancellationToken ct = default(CancellationToken))
  {
    // A document of any other type throws InvalidCastException here.
    SvgDocumentLoader document = (SvgDocumentLoader) (object) @this;
    using (Workbook workbook = LoaderFactory2.CreateWorkbook())
    {
      // Rewinds the content stream so the picture is read from its start, whatever earlier reads
      // did to the position.
      document.Content().Position = 0L;
      workbook.Worksheets[0].Pictures.Add(0, 0, (Stream) document.Content());
      workbook.Save(page, SaveFormat.Xlsx);
    }
  }

  protected override void WriteOutputPage(IConvertibleDocument @this, Stream data, int pageNumber, CancellationToken ct = default(CancellationToken))
  {
    throw new NotSupportedException("Saving svg page by page is not supported");
  }
}
