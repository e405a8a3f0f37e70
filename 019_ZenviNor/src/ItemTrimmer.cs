/*
 * Pops scopes from the reader until its depth is 3 or less, and ignores a null reader.
 */
#nullable disable

internal sealed class ItemTrimmer : NamedReference
{
  internal override void Accept(DocumentReader3 reader)
  {
    if (reader == null)
      return;
    while (reader.GetScopeDepth() > 3)
      reader.PopExcessScopes();
  }
}
