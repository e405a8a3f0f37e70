/// <summary>
/// Holds descending powers of 85, from 85^4 down to 1, as unsigned place values.
/// </summary>
internal static class Base85Powers
{
	private static readonly uint[] powers = { 52200625u, 614125, 7225, 85, 1 };
}
