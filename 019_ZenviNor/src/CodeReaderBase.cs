/*
 * Abstract IOrdering base; subclasses supply Compare, yielding a short for a node.
 */
#nullable disable
internal abstract class CodeReaderBase : IOrdering
{
  public abstract short Compare(IDocumentNode2 node);
}
