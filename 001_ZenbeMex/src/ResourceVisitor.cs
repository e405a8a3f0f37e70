/// <summary>
/// Visits layout nodes and collects each composition node's children into a new GroupShape4. The
/// group carries the properties of the nearest enclosing list item's resource entry and is then
/// added to that node. Attach starts the walk by handing a fresh visitor to zwb; Visit returns
/// false after wrapping and true for every other node.
/// </summary>
internal sealed class ResourceVisitor : NodeVisitor2
{
  private ResourceVisitor()
  {
  }

  internal static void Attach(LayoutNode2 d)
  {
    var n = new ResourceVisitor();
    d.zwb(n);
  }

  public override bool Visit(CompositeNode6 d)
  {
    if (d.ecwb() != NodeFlags.AmiComposition)
    {
      return true;
    }

    WrapChildren(d);
    return false;
  }

  private static void WrapChildren(CompositeNode6 d)
  {
    // Nothing changes when no list-item entry or no properties are found.
    ResourceEntry2 n1 = FindListItem(d);
    if (n1 == null)
    {
      return;
    }
    var props = n1.cknz();
    if (props == null)
    {
      return;
    }
    GroupShape4 n2 = new GroupShape4(null);
    n2.aifb(props);
    for (int m = 0; m < d.bwox(); m++)
    {
      n2.bwow(d[m]);
    }

    // The no-argument bwow runs after the children are added to the group and before the group
    // itself is added.
    d.bwow();
    d.bwow(n2);
  }

  /// <summary>
  /// Checks d's parent, then walks upward one andn() step at a time; an AmiListItem whose ecwc is
  /// not a ResourceEntry2 is passed over.
  /// </summary>
  private static ResourceEntry2 FindListItem(LayoutNode2 d)
  {
    if (d == null)
    {
      return null;
    }
    ResourceEntry2 n = GetListItem(d);
    if (n == null)
    {
      n = FindListItem(d.andn());
    }
    return n;
  }

  private static ResourceEntry2 GetListItem(LayoutNode2 d)
  {
    CompositeNode6 n = d.andn() as CompositeNode6;
    if (n == null)
    {
      return null;
    }
    if (n.ecwb() != NodeFlags.AmiListItem)
    {
      return null;
    }
    return n.ecwc() as ResourceEntry2;
  }
}
