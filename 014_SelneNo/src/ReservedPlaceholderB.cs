/// <summary>
/// Reserved class.
/// </summary>
[Label]
internal sealed class ReservedPlaceholderB
{
}
