/*
 * Stores shapes and retrieves a Shape when given a Shape argument.
 */
using ZenbeMex.Drawing;

internal interface IShapeStore
{
    void Store(Shape shape);

    Shape Retrieve(Shape shape);
}
