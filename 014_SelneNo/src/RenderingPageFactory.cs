/*
 * Makes pages from two float sizes, and gives a default transform of -1, 0, 0, -1, 0, 0, which
 * negates both axes when read as an affine matrix.
 */
using Aspose.Rendering;


[LabelAttribute]
internal sealed class RenderingPageFactory : IPageFactory
{
    public RenderingPageFactory() : base()
    {
    }

    public GarmenixPage CreatePage(float a, float b)
    {
        return new GarmenixPage(a, b);
    }

    public Transform2D GetDefaults()
    {
        return new Transform2D(-1, 0, 0, -1, 0, 0);
    }
}
