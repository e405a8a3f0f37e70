/*
 * Builds document metadata together with a list of pages. Each page entry holds its width and
 * height in points and its number.
 */
using GalnoRas.Merger;
using System.Drawing;
using System.IO;

#nullable disable
internal sealed class PageSetBuilder : IStreamLoader
{
  public DocumentMetadata Load(Stream stream, HandlerBase options)
  {
    DocumentMetadata metadata = DocumentFactory3.awni(stream, options);
    WordsDocumentSource loadOptions = new WordsDocumentSource(options.GetPayload(), options.GetName(), false);
    using (DocumentHolder3 documentHolder = new DocumentHolder3(stream, loadOptions, true))
    {
      int pageCount = documentHolder.arfk.PageCount;
      // Without a license, only the first 3 pages are listed.
      if (!License.IsLicensed && pageCount > 3)
        pageCount = 3;
      metadata.Options(OptionMapper.FromAsposeOoxmlCompliance(documentHolder.arfk.Compliance));
      for (int index = 0; index < pageCount; ++index)
      {
        SizeF sizeInPoints = documentHolder.arfk.GetPageInfo(index).SizeInPoints;
        // The size is cut to whole points and the page numbers start at 1. For example, 595.3 x
        // 841.9 becomes 595 x 841.
        ColorComponents pageMaterial = new ColorComponents((int) sizeInPoints.Width, (int) sizeInPoints.Height, index + 1);
        metadata.Entries().Add(pageMaterial);
      }
    }
    return metadata;
  }
}
