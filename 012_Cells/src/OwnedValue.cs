/// <summary>
/// Pairs an arbitrary value with its OwnerInfo.
/// </summary>
internal sealed class OwnedValue
{
    internal OwnerInfo Owner;
    internal object Value;
}
