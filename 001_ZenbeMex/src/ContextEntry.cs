/// <summary>
/// Immutable pairing of a shape node with a flag that says whether it is the root; both values are
/// fixed at construction.
/// </summary>
internal sealed class ContextEntry
{
  private readonly ShapeNode2 shape;
  private readonly bool isRoot;

  internal ContextEntry(ShapeNode2 shape, bool isRoot)
  {
    this.shape = shape;
    this.isRoot = isRoot;
  }

  internal ShapeNode2 GetContext() => this.shape;

  internal bool IsRoot() => this.isRoot;
}
