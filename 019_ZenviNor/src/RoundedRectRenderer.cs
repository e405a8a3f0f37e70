/// <summary>
/// Builds a closed rounded-rectangle path. The sixth and fourth values act as the x bounds, and the
/// fifth and third values as the y bounds. The second value sets the corner width and the first
/// sets the corner height, and each is clamped to the box's extent: a corner width of 150 in a box
/// 100 wide becomes 100. Four 90-degree arcs, starting at the top-left corner and going clockwise,
/// are joined by straight edges that start and end half a corner in from each side. The path is
/// filled with the selected brush when one exists and added to the selected region when one exists.
/// </summary>
internal sealed class RoundedRectRenderer : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        SixValueRecord eShape = (SixValueRecord)shape;
        PathBuilder5 graphicsPath = new PathBuilder5();
        int num1 = eShape.GetSecondValue();
        int num2 = eShape.GetFirstValue();
        if (num1 > eShape.GetFourthValue() - eShape.GetSixthValue())
            num1 = eShape.GetFourthValue() - eShape.GetSixthValue();
        if (num2 > eShape.GetThirdValue() - eShape.GetFifthValue())
            num2 = eShape.GetThirdValue() - eShape.GetFifthValue();
        graphicsPath.AddArc(eShape.GetSixthValue(), eShape.GetFifthValue(), num1, num2, 180f, 90f);
        graphicsPath.AddLine(eShape.GetSixthValue() + num1 / 2f, eShape.GetFifthValue(), eShape.GetFourthValue() - num1 / 2f, eShape.GetFifthValue());
        graphicsPath.AddArc(eShape.GetFourthValue() - num1, eShape.GetFifthValue(), num1, num2, -90f, 90f);
        graphicsPath.AddLine(eShape.GetFourthValue(), eShape.GetFifthValue() + num2 / 2, eShape.GetFourthValue(), eShape.GetThirdValue() - num2 / 2);
        graphicsPath.AddArc(eShape.GetFourthValue() - num1, eShape.GetThirdValue() - num2, num1, num2, 0.0f, 90f);
        graphicsPath.AddLine(eShape.GetFourthValue() - num1 / 2f, eShape.GetThirdValue(), eShape.GetSixthValue() + num1 / 2f, eShape.GetThirdValue());
        graphicsPath.AddArc(eShape.GetSixthValue(), eShape.GetThirdValue() - num2, num1, num2, 90f, 90f);
        graphicsPath.AddLine(eShape.GetSixthValue(), eShape.GetThirdValue() - num2 / 2, eShape.GetSixthValue(), eShape.GetFifthValue() + num2 / 2);
        graphicsPath.CloseFigure();
        if (context.GetSelectedBrush() != null)
            bridge.Embed(context.GetSelectedBrush(), graphicsPath);
        if (context.GetSelectedRegion() == null)
            return;
        bridge.Bind(context.GetSelectedRegion(), graphicsPath);
    }
}
