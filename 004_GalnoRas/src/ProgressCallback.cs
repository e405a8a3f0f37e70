/// <summary>
/// Callback taking two long values and a string, and returning a bool.
/// </summary>
[LabelAttribute2("For ZIP on Java we use a completely different implementation.")]
internal delegate bool ProgressCallback(long p0, long p1, string p2);
