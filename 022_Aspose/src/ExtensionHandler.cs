/// <summary>
/// Declares an empty sealed class that derives from adi and adds no members.
/// </summary>
internal sealed class ExtensionHandler : adi
{
}
