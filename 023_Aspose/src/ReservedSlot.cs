/// <summary>
/// Has no members; an instance stands for itself only.
/// </summary>
internal sealed class ReservedSlot
{
}
