/// <summary>
/// Contract that converts one DrawingShape into another DrawingShape.
/// </summary>
internal interface IShapeTransform
{
  DrawingShape ConvertDocument(DrawingShape shape);
}
