/// <summary>
/// Sealed class with no members, so its instances carry no state or behavior.
/// </summary>
internal sealed class EmptyRecord2
{
}
