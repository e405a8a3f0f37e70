/// <summary>
/// Declares a parameterless progress callback that returns nothing.
/// </summary>
internal delegate void ProgressCallback();
