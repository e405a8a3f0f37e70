/// <summary>
/// Chooses between the nonzero winding rule and the even-odd rule for deciding what counts as
/// inside a path.
/// </summary>
internal enum FillRule2 : int
{
    NonZero = 0,
    EvenOdd = 1,
}
