/// <summary>
/// Exposes a BufferedStream as an AsnEncodable: GetSource returns the stream's provider, and
/// GetContent wraps the stream's data in a ComparisonView.
/// </summary>
internal sealed class DocumentSourceProvider : AsnEncodable
{
  private readonly BufferedStream source;

  public DocumentSourceProvider(BufferedStream source)
  {
    this.source = source;
  }

  public IContentProvider GetSource()
  {
    return this.source.GetProvider();
  }

  public override PdfObject GetContent()
  {
    return new ComparisonView(this.source.GetData());
  }
}
