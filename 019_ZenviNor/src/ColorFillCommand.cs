/// <summary>
/// Adds a solid color fill layer to the image
/// </summary>
internal sealed class ColorFillCommand : NestedScopeVisitor
{
    public override ImageSource Execute(PsdImage2 image)
    {
        FillStyle3 fill = FillStyle3.Create(PaintType.Color);
        fill.elti(0);
        fill.eltk(0);
        // The Y resolution goes to eltm and the X resolution to elto; this order is kept as
        // written.
        fill.eltm(image.GetDpiY());
        fill.elto(image.GetDpiX());
        image.AddLayer(fill);
        return fill;
    }

    public override void OnEnterElement(PsdImage2 image)
    {
        image.AddNewLayer();
    }
}
