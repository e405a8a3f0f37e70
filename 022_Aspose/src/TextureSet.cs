/// <summary>
/// Concrete CurveSource that adds only a public parameterless constructor.
/// </summary>
internal sealed class TextureSet : CurveSource
{
    public TextureSet()
    {
    }
}
