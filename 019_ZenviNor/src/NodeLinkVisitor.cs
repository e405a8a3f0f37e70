/// <summary>
/// Pushes the reader's current scope depth as a numeric value; a null reader does nothing.
/// </summary>
internal sealed class NodeLinkVisitor : NamedReference
{
  internal override void Accept(DocumentReader3 reader)
  {
    if (reader == null)
      return;
    reader.PushItem(new NumericValue2(reader.GetScopeDepth()));
  }
}
