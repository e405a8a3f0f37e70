/// <summary>
/// Style node whose property value is always the Lighten blend mode.
/// </summary>
internal sealed class KindCodeNode : StyleNodeBase
{
    internal override BlendMode GetPropertyValue()
    {
        return BlendMode.Lighten;
    }
}
