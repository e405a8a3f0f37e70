/// <summary>
/// Two white point choices; D50 is zero and so is the default value.
/// </summary>
internal enum WhitePoint : int
{
    D50 = 0,
    D65 = 1,
}
