/// <summary>
/// Declares a sealed BlendBase subtype that has only an empty public constructor.
/// </summary>
internal sealed class DefaultBlend : BlendBase
{
    public DefaultBlend()
    {
    }
}
