/// <summary>
/// Wraps a command node and inverts its Verify result when matching. It passes the owner to the
/// wrapped node before its own base, and builds its pattern from the node's location.
/// </summary>
internal sealed class NegatedFilter2 : NamedObject
{
  private CommandNodeBase inner;

  public NegatedFilter2(CommandNodeBase node)
    : base("SerializedComponent")
  {
    this.inner = node;
  }

  public override bool Matches(IDrawingDocument document, string value) => !this.inner.Verify(document, value);

  public override void SetOwner(ComponentBase owner)
  {
    this.inner.AssignTarget(owner);
    base.SetOwner(owner);
  }

  public override string GetPattern() => string.Format("{0} ({1})", (object) "SerializedComponent", (object) this.inner.GetLocation());
}
