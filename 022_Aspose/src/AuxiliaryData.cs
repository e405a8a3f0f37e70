/// <summary>
/// Declares an empty sealed internal class with no members of its own.
/// </summary>
internal sealed class AuxiliaryData
{
}
