/// <summary>
/// Builder subclass that declares no members beyond what BuilderBase provides.
/// </summary>
internal sealed class ExtendedRenderer : BuilderBase
{
}
