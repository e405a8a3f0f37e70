/// <summary>
/// Declares a bool query over a Value2 that also takes a bool default supplied by the caller.
/// </summary>
internal interface IFlagChecker
{
    bool IsFlagSet(Value2 value, bool defaultValue);
}
