/// <summary>
/// Represents corner radii of rectangle.
/// </summary>
internal sealed partial class BorderRadiusStyle : StyleBase
{
    /// <summary>
    /// Creates the style for the specified registry.
    /// </summary>
    internal static BorderRadiusStyle Create(ComponentRegistry registry)
    {
        // Each call returns a new instance bound to the given registry.
        return new BorderRadiusStyle(registry);
    }

    /// <summary>
    /// Returns the border top left radius.
    /// </summary>
    /// <returns>The <see cref="PointPairEntity"/> that represents the border top left radius.</returns>
    public PointPairEntity GetTopLeftRadius()
    {
        // Each corner is resolved through the CSS cascade on every call, so nothing is cached
        // between calls.
        return PointPairEntity.Create(ApplyCss(CssProperty.BorderTopLeftRadius));
    }

    /// <summary>
    /// Returns the border top right radius.
    /// </summary>
    /// <returns>The <see cref="PointPairEntity"/> that represents the border top right radius.</returns>
    public PointPairEntity GetTopRightRadius()
    {
        return PointPairEntity.Create(ApplyCss(CssProperty.BorderTopRightRadius));
    }

    /// <summary>
    /// Returns the border bottom right radius
    /// </summary>
    /// <returns>The <see cref="PointPairEntity"/> that represents the border bottom right radius.</returns>
    public PointPairEntity GetBottomRightRadius()
    {
        return PointPairEntity.Create(ApplyCss(CssProperty.BorderBottomRightRadius));
    }

    /// <summary>
    /// Returns the border bottom left radius.
    /// </summary>
    /// <returns>The <see cref="PointPairEntity"/> that represents the border bottom left radius.</returns>
    public PointPairEntity GetBottomLeftRadius()
    {
        return PointPairEntity.Create(ApplyCss(CssProperty.BorderBottomLeftRadius));
    }
}
