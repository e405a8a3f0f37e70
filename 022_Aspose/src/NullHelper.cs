/// <summary>
/// Sealed class with no members, holding no state or behavior.
/// </summary>
internal sealed class NullHelper
{

}
