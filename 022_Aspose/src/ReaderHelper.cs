/// <summary>
/// Sealed class with no members of its own.
/// </summary>
internal sealed class ReaderHelper
{
}
