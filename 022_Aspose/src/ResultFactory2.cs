/// <summary>
/// Parameterless delegate that returns a TempFontLoader.
/// </summary>
internal delegate TempFontLoader ResultFactory2();
