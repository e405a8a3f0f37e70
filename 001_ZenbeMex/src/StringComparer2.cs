/// <summary>
/// Delegate that takes two strings and returns a boolean result.
/// </summary>
internal delegate bool StringComparer2(string p0, string p1);
