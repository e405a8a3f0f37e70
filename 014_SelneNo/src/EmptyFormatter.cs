/// <summary>
/// A class marked with Label that declares no members and holds no state.
/// </summary>
[Label]
internal sealed class EmptyFormatter
{
}
