/// <summary>
/// For every node, adds the same single NamedAttribute of kind cjdq to the sink, without reading
/// the node.
/// </summary>
internal sealed class DefaultPartRule : RuleBase
{
  public DefaultPartRule()
  {
  }

  protected override void AddMarker(IStyledNode2 node, RuleSink sink)
  {
    sink.afsm((PropertyItem2) new NamedAttribute(StringTable2.Lookup(-2076939897), ValueKind3.cjdq));
  }
}
