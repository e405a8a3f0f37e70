/*
 * Save-time context for PDF documents. OnFinalizeState registers the PDF loader as page counter
 * and the PDF saver as a handler, and adds an image exporter only for image export options. Finish
 * runs the page counter over this operation when a document is present. Its finally block reports
 * the recorded size, clears the handlers and zeroes both sizes, even on an early return or an
 * exception.
 */
#region Usings

using DraneZo;
using GalnoRas.Signature.Options;
using System.IO;

#endregion

internal sealed class PdfSaveContext : SigningContext
{
  private Document document;

  public Document Document()
  {
    return this.document;
  }

  public void Document(Document a)
  {
    this.document = a;
  }

  internal override void OnFinalizeState()
  {
    this.SetPageCounter((ISaveHandler) SingletonBase<PdfDocumentLoader>.Instance());
    this.AddSaveHandler((ISaveHandler) SingletonBase<PdfSaver>.Instance());
    if (!(this.GetSaveOptions() is GalnoRas.Signature.Options.ExportImageSaveOptions))
      return;
    this.AddSaveHandler((ISaveHandler) SingletonBase<ImageExporter>.Instance());
  }

  internal static DraneZo.SaveFormat GetSaveFormat(SaveOptions a)
  {
    // PDF is the default. PdfSaveOptions may replace it, receiving the default as input.
    DraneZo.SaveFormat saveFormat = DraneZo.SaveFormat.Pdf;
    if (a is PdfSaveOptions)
      saveFormat = (a as PdfSaveOptions).GetPdfSaveFormat(saveFormat);
    return saveFormat;
  }

  internal void WriteTo(System.IO.Stream stream)
  {
    // Stores the stream's measured size in megabytes on the save options, where Finish later
    // reports it and resets it.
    this.GetSaveOptions().SetSizeMb(this.GetSaveOptions().MeasureStreamSizeMb(stream));
  }

  internal override void Finish()
  {
    try
    {
      if (this.GetDocument() == null)
        return;
      this.GetPageCounter().Process((SignatureOperation) this);
    }
    finally
    {
      this.GetSaveOptions().ReportSize(this.GetSaveOptions().GetSizeMb());
      this.GetSaveHandlers().Clear();
      this.GetLoadOptions().SetSize(0.0);
      this.GetSaveOptions().SetSizeMb(0.0);
    }
  }
}
