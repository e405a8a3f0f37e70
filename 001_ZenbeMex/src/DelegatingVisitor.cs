/// <summary>
/// Visitor base that forwards every callback it overrides, unchanged, to another NodeVisitor2 held
/// in target, so a subclass overrides only the callbacks it wants to change. target starts null and
/// must be set with Target(visitor) before any visit, or the first forwarded call throws
/// NullReferenceException.
/// </summary>
internal abstract class DelegatingVisitor : NodeVisitor2
{
  [ZenbeMex.XAttr.xzi]
  private NodeVisitor2 target;
  protected DelegatingVisitor()
  {
  }

  public NodeVisitor2 Target()
  {
    return target;
  }

  /// <summary>
  /// No null check; the visitor is stored as given and may be swapped between visits.
  /// </summary>
  public void Target(NodeVisitor2 visitor)
  {
    target = visitor;
  }

  public override void Visit(LayoutItem2 node)
  {
    target.Visit(node);
  }

  public override void Leave(LayoutItem2 node)
  {
    target.Leave(node);
  }

  public override void abhy(GroupShape4 node)
  {
    target.abhy(node);
  }

  public override void abzk(GroupShape4 node)
  {
    target.abzk(node);
  }

  public override void abhy(ClusterRun node)
  {
    target.abhy(node);
  }

  public override void abhy(DrawingShape node)
  {
    target.abhy(node);
  }

  public override void abhy(ImageNode2 node)
  {
    target.abhy(node);
  }

  public override void abhy(ObjectRecord node)
  {
    target.abhy(node);
  }

  public override void abhy(ChangeTarget node)
  {
    target.abhy(node);
  }

  public override void abhy(PositionedText node)
  {
    target.abhy(node);
  }

  public override void abhy(BlockNodeSource node)
  {
    target.abhy(node);
  }

  public override void abhy(ikl node)
  {
    target.abhy(node);
  }

  public override void abhy(ChartOptions node)
  {
    target.abhy(node);
  }

  /// <summary>
  /// The one overload with a result hands back the target's answer as is.
  /// </summary>
  public override bool abhy(CompositeNode6 node)
  {
    return target.abhy(node);
  }

  public override void abhy(IndexedNameNode node)
  {
    target.abhy(node);
  }

  public override void abzk(IndexedNameNode node)
  {
    target.abzk(node);
  }

  public override void abhy(ScopedNode node)
  {
    target.abhy(node);
  }

  public override void abzk(ScopedNode node)
  {
    target.abzk(node);
  }

  public override void abhy(pxj node)
  {
    target.abhy(node);
  }
}
