/// <summary>
/// Extends a single IsSet test with integer value and mask getters, so a caller can read the raw
/// bits as well as the summary.
/// </summary>
internal interface IFlagSet
{
    bool IsSet();
    int GetValue();
    int GetMask();
}
