/// <summary>
/// Four consecutive int states from zero to three; zero is the default.
/// </summary>
internal enum PlaybackState : int
{
	StateZero = 0,
	StateOne = 1,
	StateTwo = 2,
	StateThree = 3,
}
