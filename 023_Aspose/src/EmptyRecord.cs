/// <summary>
/// Declares no members, so an instance carries nothing beyond its type.
/// </summary>
internal sealed class EmptyRecord
{
}
