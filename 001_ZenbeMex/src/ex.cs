/// <summary>
/// Parameterless callback that returns an int count.
/// </summary>
internal delegate int CountProvider();
