/// <summary>
/// Delegate that takes no arguments and returns an int.
/// </summary>
internal delegate int CountProvider();
