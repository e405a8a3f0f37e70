/// <summary>
/// Delegate that takes a long start, a long end and a text string and returns a bool.
/// </summary>
internal delegate bool RangeCallback(long start, long end, string text);
