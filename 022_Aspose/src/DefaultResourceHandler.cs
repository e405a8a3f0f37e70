/// <summary>
/// Sealed subclass of ResourceBase that declares no members of its own.
/// </summary>
internal sealed class DefaultResourceHandler : ResourceBase
{
}
