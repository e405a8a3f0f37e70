/// <summary>
/// Attaches a shape, and detaches one while returning a Shape.
/// </summary>
internal interface IShapeBinder
{
    void Attach(ZenbeMex.Drawing.Shape shape);

    ZenbeMex.Drawing.Shape Detach(ZenbeMex.Drawing.Shape shape);
}
