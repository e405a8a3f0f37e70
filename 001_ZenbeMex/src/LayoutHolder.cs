/// <summary>
/// Holds the layout matrix taken from the owner's transform when OnLoad runs; before that the field
/// keeps its default value.
/// </summary>
internal sealed class LayoutHolder : AbstractBase
{
    protected override void OnLoad()
    {
        SetCurrentLayout(GetOwner().GetTransform());
    }

    private AffineMatrix currentLayout;
    public LayoutHolder()
    {
    }
    public AffineMatrix GetCurrentLayout()
    {
        return currentLayout;
    }
    private void SetCurrentLayout(AffineMatrix layout)
    {
        currentLayout = layout;
    }
}
