/// <summary>
/// Has no members, so instances carry no state.
/// </summary>
internal sealed class EmptyContext5
{
}
