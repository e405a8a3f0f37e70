/// <summary>
/// Renders a config node and a visitable node at a pixel point, with a float point passed by
/// reference.
/// </summary>
internal interface IRenderer
{
    void Render(ConfigNode2 p0, VisitableNode2 p1, PixelPoint p2, ref FloatPoint p3);
}
