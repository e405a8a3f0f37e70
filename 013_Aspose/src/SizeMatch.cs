/// <summary>
/// Size match modes; the default value 0 means ExactSize.
/// </summary>
internal enum SizeMatch : int
{
    ExactSize = 0,
    ExactOrGreaterSize = 1,
}
