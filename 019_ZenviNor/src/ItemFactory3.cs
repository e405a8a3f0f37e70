/// <summary>
/// Parameterless factory delegate that returns a CodecBase4 when invoked.
/// </summary>
internal delegate CodecBase4 ItemFactory3();
