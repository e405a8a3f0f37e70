/*
 * Produces a mail message as the output of a document comparison. Saving and streaming both go
 * through BuildMessage, while listing and updating changes are forwarded unchanged to the wrapped
 * WordDocumentComparer.
 */
using System;
using System.IO;
using Aspose.Email;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using SaveOptions = GalnoRas.Comparison.Options.SaveOptions;

#nullable disable
internal sealed partial class MailComparisonSaver : ComparisonResultBase
{
  private readonly MailComparisonSaver.SaveAs saveFormat;
  private readonly CompareOptions options;
  private readonly WordDocumentComparer comparer;
  private readonly MailMessage message;

  internal MailComparisonSaver(WordDocumentComparer converter, MailMessage message, string saveExtension, CompareOptions options)
  {
    this.comparer = converter;
    this.message = message;
    this.options = options;
    try
    {
      // The extension is upper-cased and parsed as a SaveAs name, so "msg" becomes MSG. A null,
      // unknown or dotted extension such as ".eml" makes parsing throw, and the catch falls back
      // to MHTML.
      this.saveFormat = (MailComparisonSaver.SaveAs) Enum.Parse(typeof (MailComparisonSaver.SaveAs), saveExtension.ToUpper());
    }
    catch
    {
      this.saveFormat = MailComparisonSaver.SaveAs.MHTML;
    }
  }

  public override void SaveDocument(Stream stream, Document source, Document target, SaveOptions options)
  {
    this.SaveMessage(this.BuildMessage(), stream);
  }

  public override Stream GetStream()
  {
    // The caller receives and owns this new stream.
    MemoryStream memoryStream = new MemoryStream();
    this.BuildMessage().Save(memoryStream);
    return memoryStream;
  }

  public override ChangeInfo[] GetChanges(GetChangeOptions options) => this.comparer.GetChanges(options);

  public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyOptions)
  {
    this.comparer.UpdateChanges(saveOptions, applyOptions);
  }

  private enum SaveAs
  {
    MHTML,
    EML,
    EMLX,
    MSG,
  }
}
