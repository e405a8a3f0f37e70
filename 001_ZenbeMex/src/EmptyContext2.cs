/// <summary>
/// Declares no members, so instances carry no state or behavior.
/// </summary>
internal sealed class EmptyContext2
{
}
