/*
 * Maps each supported DocumentFormat to the IStreamTransform that processes it. The constructor
 * fills the map through OnReset, and GetHandler then serves lookups, throwing
 * FileTypeNotSupportedException for any format without an entry. Each entry gets its own handler
 * object from a small factory method, and that same object is returned every time its format is
 * requested from this registry.
 */
using System.Collections.Generic;
using GalnoRas.Merger.Exceptions;

#nullable disable
/// <summary>
/// The OnReset override only adds entries and never clears the dictionary.
/// </summary>
internal sealed class FormatHandlerRegistry : ResetBase
{
  /// <summary>
  /// Values are created once per entry, so Pdf and Epub hold two separate FixedLayoutHandler
  /// objects, not one shared object.
  /// </summary>
  private readonly IDictionary<DocumentFormat, IStreamTransform> handlers = new Dictionary<DocumentFormat, IStreamTransform>();

  /// <summary>
  /// Calls the override directly, so the map is complete as soon as the constructor returns.
  /// </summary>
  public FormatHandlerRegistry() => this.OnReset();

  /// <summary>
  /// Dictionary.Add throws ArgumentException for a key already present, so this must run against an
  /// empty dictionary; a second call on the same instance fails at the first entry, Pdf.
  /// </summary>
  protected override void OnReset()
  {
    // Pdf, Epub, Xps and Tex share the fixed-layout handler type.
    this.handlers.Add(DocumentFormat.Pdf, FormatHandlerRegistry.CreateFixedLayoutHandler());
    this.handlers.Add(DocumentFormat.Epub, FormatHandlerRegistry.CreateFixedLayoutHandler());
    this.handlers.Add(DocumentFormat.Xps, FormatHandlerRegistry.CreateFixedLayoutHandler());
    this.handlers.Add(DocumentFormat.Tex, FormatHandlerRegistry.CreateFixedLayoutHandler());
    // Word-processing, OpenDocument text and web formats map to DocumentMerger3, except Txt.
    this.handlers.Add(DocumentFormat.Doc, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Docm, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Docx, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Dot, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Dotm, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Dotx, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Rtf, FormatHandlerRegistry.CreateDocumentMerger());
    // Txt, like Csv further down, gets UnsupportedFormatConverter rather than the handler used by
    // the formats around it.
    this.handlers.Add(DocumentFormat.Txt, FormatHandlerRegistry.CreateUnsupportedFormatConverter());
    this.handlers.Add(DocumentFormat.Odt, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Ott, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Html, FormatHandlerRegistry.CreateDocumentMerger());
    this.handlers.Add(DocumentFormat.Mht, FormatHandlerRegistry.CreateDocumentMerger());
    // Spreadsheet formats map to CellsWorkbookConverter, except Csv.
    this.handlers.Add(DocumentFormat.Xls, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Xlsx, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Xlsm, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Xlsb, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Csv, FormatHandlerRegistry.CreateUnsupportedFormatConverter());
    this.handlers.Add(DocumentFormat.Ods, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Xltm, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Xltx, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Xlt, FormatHandlerRegistry.CreateCellsConverter());
    this.handlers.Add(DocumentFormat.Xlam, FormatHandlerRegistry.CreateCellsConverter());
    // Presentation formats, the OpenDocument ones included, map to SlideHandler.
    this.handlers.Add(DocumentFormat.Ppt, FormatHandlerRegistry.CreateSlideHandler());
    this.handlers.Add(DocumentFormat.Pptx, FormatHandlerRegistry.CreateSlideHandler());
    this.handlers.Add(DocumentFormat.Pps, FormatHandlerRegistry.CreateSlideHandler());
    this.handlers.Add(DocumentFormat.Ppsx, FormatHandlerRegistry.CreateSlideHandler());
    this.handlers.Add(DocumentFormat.Odp, FormatHandlerRegistry.CreateSlideHandler());
    this.handlers.Add(DocumentFormat.Otp, FormatHandlerRegistry.CreateSlideHandler());
    this.handlers.Add(DocumentFormat.Pptm, FormatHandlerRegistry.CreateSlideHandler());
    this.handlers.Add(DocumentFormat.Ppsm, FormatHandlerRegistry.CreateSlideHandler());
    // Each Vs*, Vdx and Vtx format maps to DiagramHandler.
    this.handlers.Add(DocumentFormat.Vsd, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vsdx, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vsdm, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vssx, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vssm, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vtx, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vstm, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vdx, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vstx, FormatHandlerRegistry.CreateDiagramHandler());
    this.handlers.Add(DocumentFormat.Vsx, FormatHandlerRegistry.CreateDiagramHandler());
    // One gets PageExtractor, while Tif and Tiff share the TIFF extractor type.
    this.handlers.Add(DocumentFormat.One, FormatHandlerRegistry.CreatePageExtractor());
    this.handlers.Add(DocumentFormat.Tif, FormatHandlerRegistry.CreateTiffPageExtractor());
    this.handlers.Add(DocumentFormat.Tiff, FormatHandlerRegistry.CreateTiffPageExtractor());
  }

  public IStreamTransform GetHandler(DocumentFormat format)
  {
    // A format not added in OnReset, such as a newly added enum value, ends in the exception below
    // rather than a null result.
    if (this.handlers.ContainsKey(format))
      return this.handlers[format];
    // The shared FieldNames instance's ArtistField serves as the format string, with the format
    // value as its {0} argument.
    throw new FileTypeNotSupportedException(string.Format(Singleton<FieldNames>.Instance().ArtistField, (object) format));
  }

  /// <summary>
  /// Each factory returns a new object per call, which is why every dictionary entry holds a
  /// distinct instance.
  /// </summary>
  private static IStreamTransform CreateFixedLayoutHandler() => new FixedLayoutHandler();

  private static IStreamTransform CreateDocumentMerger() => new DocumentMerger3();

  private static IStreamTransform CreateSlideHandler() => new SlideHandler();

  private static IStreamTransform CreateCellsConverter() => new CellsWorkbookConverter();

  private static IStreamTransform CreateUnsupportedFormatConverter() => new UnsupportedFormatConverter();

  private static IStreamTransform CreateDiagramHandler() => new DiagramHandler();

  private static IStreamTransform CreatePageExtractor() => new PageExtractor();

  private static IStreamTransform CreateTiffPageExtractor() => new TiffPageExtractor();
}
