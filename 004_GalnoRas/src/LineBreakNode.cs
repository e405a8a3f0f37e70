/*
 * Resolves every node of this kind as Skip, so traversal passes over it, and always reports itself
 * as supported.
 */
using System.Collections;

#nullable disable
internal sealed class LineBreakNode : ScopeBinder
{
  protected override ScopeBinder.ResolveResult Resolve(
    ISerializer serializer,
    ObjectPair pair,
    IDictionary values,
    TraversalState state)
  {
    this.GetScope().IsEmpty();
    return ScopeBinder.ResolveResult.Skip;
  }

  internal override bool IsSupported() => true;
}
