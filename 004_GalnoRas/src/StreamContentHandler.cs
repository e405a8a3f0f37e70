/// <summary>
/// Treats the whole opened stream as its content and always reports a single chunk.
/// </summary>
internal sealed class StreamContentHandler : ArchiveDocumentBase<System.IO.Stream>
{
    public override void InitializeStream()
    {
      this.content = this.OpenStream();
    }

    public override int GetChunkCount()
    {
      return 1;
    }
}
