/// <summary>
/// Empty class marked with a Label attribute; it holds no members or state.
/// </summary>
[Label]
internal sealed class ReservedTypeOne2
{
}
