/*
 * Serves whole-document text, formatted text, metadata, image areas and an editing session through
 * Fb2Parser and related readers. Each member reopens the source through GetDocument().GetStream()
 * and keeps no parsed state between calls.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System.Collections.Generic;
using System.IO;

#nullable enable
internal sealed class DocumentTextParser : DocumentParserBase
{
  public override bool SupportsFeature(string feature)
  {
    // Matching is exact and case-sensitive, so any name outside these seven returns false.
    switch (feature)
    {
      case "Text":
      case "FormattedText":
      case "Search":
      case "Highlight":
      case "Structure":
      case "Metadata":
      case "Images":
        return true;
      default:
        return false;
    }
  }

  public override TextReader GetText(int? page, TextOptions options)
  {
    // Only whole-document extraction exists here: any page number, even 0, returns null.
    return !page.HasValue ? new StringReader(Fb2Parser.ExtractPlainText(this.GetDocument().GetStream())) : null;
  }

  public override TextReader GetFormattedText(int? page, FormattedTextOptions options)
  {
    return !page.HasValue ? new StringReader(Fb2Parser.ReadDocument(this.GetDocument().GetStream(), this.CreateFormatter(options.Mode))) : null;
  }

  public override IEnumerable<MetadataItem> GetMetadata()
  {
    return Fb2Parser.GetMetadata(this.GetDocument().GetStream());
  }

  public override IEnumerable<PageImageArea> GetImageAreas(
    int? page,
    PageAreaOptions options)
  {
    // The page and options are ignored, and the reader is disposed once ReadImageAreas returns.
    using (PageImageReader imageReader = new PageImageReader(this.GetDocument().GetStream()))
      return imageReader.ReadImageAreas();
  }

  protected override IChangeSession CreateSession()
  {
    return new Fb2DocumentReader(this.GetDocument().GetStream());
  }
}
