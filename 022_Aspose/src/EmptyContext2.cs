/// <summary>
/// Declares no members, so its instances carry no state.
/// </summary>
internal sealed class EmptyContext2
{
}
