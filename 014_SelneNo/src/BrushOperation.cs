/// <summary>
/// Moves the stored position through a transform in place; Clone hands the current position to a
/// fresh instance.
/// </summary>
internal sealed class BrushOperation : BrushOperationBase
{
    public override void ApplyRecord(TransformMatrix matrix)
    {
        position.Transform(matrix);
    }

    public override BrushOperationBase Clone()
    {
        var result = new BrushOperation();
        result.SetPosition(GetPosition());
        return result;
    }
}
