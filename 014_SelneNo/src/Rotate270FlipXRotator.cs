/// <summary>
/// Creates pages with width and height swapped, and a default transform that is the identity
/// rotated by 270 degrees.
/// </summary>
[Label]
internal sealed class Rotate270FlipXRotator : IPageFactory
{
    public Aspose.Rendering.GarmenixPage CreatePage(float width, float height)
    {
        return new Aspose.Rendering.GarmenixPage(height, width);
    }

    public Transform2D GetDefaults()
    {
        var m = new Transform2D(1, 0, 0, 1, 0, 0);
        m.Rotate(270);
        return m;
    }
}
