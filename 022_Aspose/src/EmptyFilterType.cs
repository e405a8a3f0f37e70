/// <summary>
/// Sealed FilterBase2 subclass that adds no members.
/// </summary>
internal sealed class EmptyFilterType : FilterBase2
{
}
