/// <summary>
/// Power-of-two values let these flags combine bitwise into one int.
/// </summary>
internal enum ConnectionFlags : int
{
	FlagOne = 1,
	FlagTwo = 2,
	FlagFour = 4,
	FlagEight = 8,
}
