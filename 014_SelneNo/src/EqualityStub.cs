/// <summary>
/// Holds one static comparison that returns false for every pair of arguments, including the same
/// reference or two nulls.
/// </summary>
internal sealed class EqualityStub
{
	internal static bool NeverEqual(EqualityStub left, EqualityStub right)
	{
		return false;
	}
}
