/// <summary>
/// Computes a maximum width for a shape node and scales a margins source.
/// </summary>
internal interface IMatrixTransform
{
    double ComputeMaxWidth(IShapeNode node);
    IMarginsSource ScaleVector(IMarginsSource source);
}
