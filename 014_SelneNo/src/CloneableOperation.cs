/// <summary>
/// Applies its step by passing the transform to OperationRunner.dkoo, and clones by creating a
/// fresh instance that carries over only the point.
/// </summary>
internal sealed class CloneableOperation : CdrPointNode
{
  public override void ApplyTo(Transform2D transform) => OperationRunner.dkoo(transform);

  public override CdrPointNode Clone()
  {
    CloneableOperation operation = new CloneableOperation();
    operation.SetPoint(this.GetPoint());
    return (CdrPointNode) operation;
  }
}
