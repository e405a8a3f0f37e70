/// <summary>
/// Value is 2 and Percentage is 1, so ValueAndPercentage equals their bitwise or, 3.
/// </summary>
internal enum ProgressDisplay
{
    None = 0,
    Percentage = 1,
    Value = 2,
    ValueAndPercentage = 3,
}
