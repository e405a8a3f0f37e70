/// <summary>
/// Node with CadRasterImage2 children, their count and first child, plus a settable layout.
/// </summary>
interface ISceneNode
{
    int GetChildCount();

    CadRasterImage2[] GetChildren();

    CadRasterImage2 GetFirstChild();

    EntityHandler2 GetLayout();

    void SetLayout(EntityHandler2 layout);
}
