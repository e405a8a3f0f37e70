/*
 * Chooses a ShapeBase for the given font properties.
 */
using ZenbeMex.Drawing;

internal interface IShapeResolver2
{
    ShapeBase ResolveShape(FontProperties font);
}
