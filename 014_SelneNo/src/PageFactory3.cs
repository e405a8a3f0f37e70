/// <summary>
/// Page factory whose CreatePage passes height first and width second. Its default transform
/// negates both axes, then has Rotate(270) applied.
/// </summary>
[Label]
internal sealed class PageFactory3 : IPageFactory
{
    public Aspose.Rendering.GarmenixPage CreatePage(float width, float height)
    {
        return new Aspose.Rendering.GarmenixPage(height, width);
    }

    public Transform2D GetDefaults()
    {
        Transform2D transform = new Transform2D(-1f, 0f, 0f, -1f, 0f, 0f);
        transform.Rotate(270f);
        return transform;
    }
}
