/// <summary>
/// ImageOptionsBase subclass with no members, constructible only within this assembly.
/// </summary>
internal sealed class InternalImageOptions : SelneNo.ImageOptionsBase
{
    internal InternalImageOptions()
    {
    }
}
