/// <summary>
/// Rectangle contract with bounds, clip bounds, a BlendMode and an emptiness check.
/// </summary>
internal interface ILayoutBounds
{
    System.Drawing.Rectangle Bounds();

    System.Drawing.Rectangle ClipBounds();

    BlendMode Region();

    bool IsEmpty();
}
