/// <summary>
/// Sealed subclass of BlendBase that declares no members of its own.
/// </summary>
internal sealed class ExtendedBase2 : BlendBase
{
}
