/// <summary>
/// Declares a parameterless callback that returns nothing.
/// </summary>
internal delegate void FrameCallback();
