/// <summary>
/// A sealed FileEntry subclass that adds no members or behaviour.
/// </summary>
internal sealed class PlaceholderCadObject : FileEntry
{
}
