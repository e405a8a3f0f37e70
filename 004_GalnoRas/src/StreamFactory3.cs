/// <summary>
/// Delegate that produces a Stream from a string argument.
/// </summary>
internal delegate System.IO.Stream StreamFactory3(string p0);
