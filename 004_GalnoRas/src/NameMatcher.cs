/// <summary>
/// Delegate deciding a bool from two strings.
/// </summary>
[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal delegate bool NameMatcher(string p0, string p1);
