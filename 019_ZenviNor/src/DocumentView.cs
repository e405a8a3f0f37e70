/// <summary>
/// Pairs a decoder with a parser and answers resolver queries without doing any work: IsOpen always
/// reports true, and TryResolve always succeeds with an empty message and leaves the sink
/// untouched.
/// </summary>
internal sealed class DocumentView : IResolver
{
  private IBinaryTextParser viewport;
  private IDecoder document;

  internal DocumentView(IDecoder document, IBinaryTextParser viewport)
  {
    this.SetDocument(document);
    this.SetViewport(viewport);
  }

  internal IBinaryTextParser GetViewport() => this.viewport;

  private void SetViewport(IBinaryTextParser value) => this.viewport = value;

  internal IDecoder GetDocument() => this.document;

  private void SetDocument(IDecoder value) => this.document = value;

  public bool IsOpen()
  {
    return true;
  }

  public bool TryResolve(ChunkSink sink, out string message)
  {
    message = string.Empty;
    return true;
  }
}
