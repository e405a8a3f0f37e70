/// <summary>
/// Parameterless delegate that returns a string.
/// </summary>
internal delegate string StringProvider();
