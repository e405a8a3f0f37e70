/// <summary>
/// Adds no members of its own beyond implementing IHashProvider.
/// </summary>
internal sealed class NumericConverter : IHashProvider
{
}
