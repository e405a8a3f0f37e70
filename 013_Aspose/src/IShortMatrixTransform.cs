/// <summary>
/// Takes a jagged short matrix and returns a transformed matrix.
/// </summary>
internal interface IShortMatrixTransform
{
    short[][] TransformMatrix(short[][] matrix);
}
