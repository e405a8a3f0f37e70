/// <summary>
/// Declares a delegate that takes two strings and returns a bool match result.
/// </summary>
internal delegate bool StringMatcher(string space1, string space2);
