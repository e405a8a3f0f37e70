/// <summary>
/// A node factory that defaults to appending and creates NodeTracker instances.
/// </summary>
internal sealed class DefaultNodeFactory : NodeFactoryBase
{
  public DefaultNodeFactory() => this.Action = WriteAction.Append;

  public override CycleTracker CreateNode() => new NodeTracker();
}
