/// <summary>
/// Brush type
/// </summary>
internal enum BrushType2 : uint
{
    /// <summary>
    /// Solid brush
    /// </summary>
    BrushTypeSolidColor = 0,

    /// <summary>
    /// Hatch fill brush
    /// </summary>
    BrushTypeHatchFill = 1,

    /// <summary>
    /// Texture fill brush
    /// </summary>
    BrushTypeTextureFill = 2,

    /// <summary>
    /// Path gradient brush
    /// </summary>
    BrushTypePathGradient = 3,

    /// <summary>
    /// Linear gradient brush
    /// </summary>
    BrushTypeLinearGradient = 4
}
