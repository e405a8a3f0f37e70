/// <summary>
/// Sealed ISerializer implementation that declares no members of its own.
/// </summary>
internal sealed class ProxyBase : ISerializer
{
}
