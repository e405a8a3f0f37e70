/// <summary>
/// Picks between the D50 and D65 white points as int values.
/// </summary>
[Tag]
internal enum WhitePoint : int
{
    D50 = 0,
    D65 = 1,
}
