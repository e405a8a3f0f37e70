/*
 * Creates pages at the given size and supplies a default transform that keeps x and negates y.
 */
using SelneNo;
using Aspose.Rendering;
using Aspose.Rendering.Pdf;
using Aspose.Rendering.Transform;

[Label]
internal sealed class PageLayout : IPageFactory
{
    public PageLayout()
    { }

    public GarmenixPage CreatePage(float width, float height)
    {
        return new GarmenixPage(width, height);
    }

    public Transform2D GetDefaults()
    {
        return new Transform2D(1, 0, 0, -1, 0, 0);
    }
}
