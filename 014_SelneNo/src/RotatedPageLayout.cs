/*
 * Creates pages with width and height swapped, and a default transform that negates y and then
 * rotates by 270 degrees.
 */
using SelneNo;
using Aspose.Rendering;
using Aspose.Rendering.Pdf;
using Aspose.Rendering.Transform;

[Label]
internal sealed class RotatedPageLayout : IPageFactory
{
    public RotatedPageLayout()
    { }

    public GarmenixPage CreatePage(float width, float height)
    {
        return new GarmenixPage(height, width);
    }

    public Transform2D GetDefaults()
    {
        Transform2D transform = new Transform2D(1, 0, 0, -1, 0, 0);
        transform.Rotate(270);
        return transform;
    }
}
