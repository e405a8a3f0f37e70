/// <summary>
/// Base for style nodes that expose a blend mode.
/// </summary>
internal abstract class StyleNodeBase : DataChunk3
{
    /// <summary>
    /// Each derived node must supply the blend mode it carries.
    /// </summary>
    internal abstract BlendMode GetPropertyValue();
}
