/// <summary>
/// Sealed subclass of FilterBase that declares no members of its own.
/// </summary>
internal sealed class ResourceEntry : FilterBase
{
}
