/// <summary>
/// Handles a reader by popping its current context, ignoring a null reader.
/// </summary>
internal sealed class StreamCloser : NamedReference
{
  internal override void Accept(DocumentReader3 reader)
  {
    if (reader == null)
      return;
    reader.PopContext();
  }
}
