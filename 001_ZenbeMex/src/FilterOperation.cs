/// <summary>
/// Accepts a node only when it is not a leaf and the NodeFilter accepts it in the stored context;
/// Flush does nothing.
/// </summary>
internal sealed class FilterOperation : FilterOperationBase
{
  internal FilterOperation(NodeFilter filter, MatchContext context)
    : base(filter, context)
  {
  }

  internal override bool Matches(INameTree node)
  {
    return !node.IsLeaf() && ((NodeFilter) this.GetFilter()).Accepts(node, this.GetContext());
  }

  internal override void Flush()
  {
  }
}
