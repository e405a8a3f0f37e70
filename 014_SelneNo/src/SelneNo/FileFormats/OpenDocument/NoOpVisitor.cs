/*
 * A brush operation that leaves any matrix untouched; Clone returns another such empty operation.
 */
namespace SelneNo.FileFormats.OpenDocument
{
  internal sealed class NoOpVisitor : BrushOperationBase
  {
    public override void ApplyRecord(TransformMatrix matrix)
    {
    }

    public override BrushOperationBase Clone() => new NoOpVisitor();
  }
}
