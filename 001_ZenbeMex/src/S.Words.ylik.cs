/*
 * Contract to set, get and clear a single held Shape.
 */
using ZenbeMex.Drawing;

internal interface IShapeHolder
{
  void SetShape(Shape shape);

  Shape GetShape();

  void ClearShape();
}
