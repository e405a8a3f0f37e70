/// <summary>
/// Single-method contract that draws onto the Graphics object passed in.
/// </summary>
internal interface IGraphicsRenderer
{
    void Render(SelneNo.Graphics graphics);
}
