/*
 * Renders spreadsheet workbooks to image files. Whole-document output is allowed only for Tif or
 * Tiff targets. On Unix and macOS, ImageConverter.RenderTiffFrames gets the workbook, the page
 * count and RenderSheet as a callback. On other platforms, the workbook renderer writes the whole
 * workbook to the stream in one call. Single-page output renders one sheet through RenderSheet and
 * then passes the stream and the configured image options to ImageConverter.ConvertImage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed partial class ImageFileSaver : ConversionJob
{
  /// <summary>
  /// Built by PairFileTypes from all spreadsheet file types and the image formats listed below.
  /// </summary>
  public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FileType.GetAll<SpreadsheetFileType>(), new FileType[]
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

  protected override void WriteOutput(
    IConvertibleDocument document,
    Stream output,
    CancellationToken cancellationToken = default (CancellationToken))
  {
    // Tif and Tiff are distinct FileType values, so both are checked; any other target fails
    // before rendering starts.
    if (this.GetQuavaLioptions().Format != ImageFileType.Tif && this.GetQuavaLioptions().Format != ImageFileType.Tiff)
      throw new NotSupportedException("Saving complete document is only supported when converting to tiff");
    if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
    {
      ImageQuavaLioptions quavaLiopt = this.GetQuavaLioptions();
      // The method group resolves to the (Workbook, Stream, int) overload, which only reorders its
      // arguments for the main RenderSheet.
      ImageConverter.RenderTiffFrames<Workbook>(((WorkbookProcessor) document).GetWorkbook(), document.PageCount(), output, quavaLiopt, new Action<Workbook, Stream, int>(this.RenderSheet));
    }
    else
    {
      WorkbookProcessor processor = (WorkbookProcessor) document;
      // Each sheet with no used cell gets an empty-string value at A1, so every sheet has at least
      // one cell before the workbook is rendered.
      foreach (Worksheet worksheet in processor.GetWorkbook().Worksheets)
      {
        if (worksheet.Cells.LastCell == null)
          worksheet.Cells[0, 0].Value = "";
      }
      ImageOrPrintOptions options = this.GetImageOptions(processor.GetWorkbook());
      new WorkbookRender(processor.GetWorkbook(), options).ToImage(output);
    }
  }

  protected override void WriteOutputPage(
    IConvertibleDocument document,
    Stream output,
    int pageNumber,
    CancellationToken cancellationToken = default (CancellationToken))
  {
    WorkbookProcessor processor = (WorkbookProcessor) document;
    this.RenderSheet(processor.GetWorkbook(), pageNumber, output);
    ImageConverter.ConvertImage(output, this.GetQuavaLioptions());
  }

  /// <summary>
  /// Renders one worksheet as one image into output; the page number is 1-based, so page 1 is
  /// Worksheets[0].
  /// </summary>
  private void RenderSheet(Workbook workbook, int pageNumber, Stream output)
  {
    ImageOrPrintOptions options = this.GetImageOptions(workbook);
    Worksheet worksheet = workbook.Worksheets[pageNumber - 1];
    // Deleting blank rows and columns and setting the margins changes the worksheet itself, not
    // only the rendered image.
    worksheet.Cells.DeleteBlankRows();
    worksheet.Cells.DeleteBlankColumns();
    PageSetup pageSetup = worksheet.PageSetup;
    pageSetup.TopMargin = 0.5;
    pageSetup.LeftMargin = 0.5;
    pageSetup.RightMargin = 0.5;
    pageSetup.BottomMargin = 0.5;
    SheetRender sheetRender = new SheetRender(worksheet, options);
    try
    {
      // Only page index 0 of the sheet render is written.
      sheetRender.ToImage(0, output);
    }
    catch (SystemException ex)
    {
      // The GDI+ generic error is recognised by its message text and rethrown as a conversion
      // exception that names the bitmap size limit; any other SystemException is rethrown
      // unchanged.
      if (!(ex.Message == "A generic error occurred in GDI+."))
        throw;
      else
        throw new GalnoRasConversionException("GDI+ size limitation exceeded. Maximum resolution of a bitmap is 65535x65535 pixels. Please either reduce DPI or convert using Pdf.", ex);
    }
  }

  /// <summary>
  /// Same work with the stream ahead of the page number, matching the Action&lt;Workbook, Stream,
  /// int&gt; shape that the TIFF frame path uses.
  /// </summary>
  private void RenderSheet(Workbook workbook, Stream output, int pageNumber) => this.RenderSheet(workbook, pageNumber, output);
}
