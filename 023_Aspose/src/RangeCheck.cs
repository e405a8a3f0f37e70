/// <summary>
/// Delegate that returns a bool for a long start, a long end and a name.
/// </summary>
internal delegate bool RangeCheck(long start, long end, string name);
