/// <summary>
/// Chooses one of four matching modes, from standard to small object.
/// </summary>
internal enum MatchMode : int
{
    Standard = 0,
    Exact = 1,
    ExactMaxAllowed = 2,
    SmallObject = 3,
}
