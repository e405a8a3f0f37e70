/// <summary>
/// Sample states; Unset is -2, so the default value 0 is None.
/// </summary>
internal enum SampleState
{
    Unset = -2,
    None = 0,
    Low = 1,
    High = 2,
}
