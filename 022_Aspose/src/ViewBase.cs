/// <summary>
/// Sealed subclass of CommandNodeBase that declares no members of its own.
/// </summary>
internal sealed class ViewBase : CommandNodeBase
{
}
