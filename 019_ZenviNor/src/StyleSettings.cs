/// <summary>
/// Adds a radius, default 50, and a smoothness, default 0.1, to the base SpatialShape data. There
/// are two copy paths. CopyStyleTo and CloneShape use the base CopyChildrenTo, while
/// CopyStyleToDeep and Clone use the base CopyPropertiesTo. All four then copy radius, smoothness
/// and tag onto the target.
/// </summary>
internal sealed class StyleSettings : SpatialShape
{
    internal float radius = 50f;
    internal float smoothness = 0.1f;
    public StyleSettings()
    {
    }
    public StyleSettings(float radius)
    {
        this.radius = radius;
    }
    /// <summary>
    /// OffsetX is set through the inherited member, and smoothness keeps its 0.1 default.
    /// </summary>
    public StyleSettings(float radius, float offsetX)
    {
        this.radius = radius;
        OffsetX = offsetX;
    }
    /// <summary>
    /// The parameter order places offsetX before smoothness.
    /// </summary>
    public StyleSettings(float radius, float offsetX, float smoothness)
    {
        this.radius = radius;
        this.smoothness = smoothness;
        OffsetX = offsetX;
    }
    public float GetRadius()
    {
        return radius;
    }
    public void SetRadius(float value)
    {
        radius = value;
    }
    public float GetSmoothness()
    {
        return smoothness;
    }
    public void SetSmoothness(float value)
    {
        smoothness = value;
    }
    internal void CopyStyleTo(StyleSettings target)
    {
        base.CopyChildrenTo(target);
        target.radius = radius;
        target.smoothness = smoothness;
        target.tag = tag;
    }
    internal void CopyStyleToDeep(StyleSettings target)
    {
        base.CopyPropertiesTo(target);
        target.radius = radius;
        target.smoothness = smoothness;
        target.tag = tag;
    }
    public override SpatialShape CloneShape()
    {
        StyleSettings copy = new StyleSettings();
        base.CopyChildrenTo(copy);
        copy.radius = radius;
        copy.smoothness = smoothness;
        copy.tag = tag;
        return copy;
    }
    public override object Clone()
    {
        StyleSettings copy = new StyleSettings();
        base.CopyPropertiesTo(copy);
        copy.radius = radius;
        copy.smoothness = smoothness;
        copy.tag = tag;
        return copy;
    }
}
