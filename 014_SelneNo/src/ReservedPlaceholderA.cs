/// <summary>
/// Reserved class.
/// </summary>
internal sealed class ReservedPlaceholderA
{
}
