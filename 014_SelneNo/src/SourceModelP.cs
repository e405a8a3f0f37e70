/// <summary>
/// PostScript device setup operators.
/// </summary>
internal sealed class SourceModelP : OperationBase
{
    /// <summary>
    /// Pushes a dictionary of default device parameters.
    /// </summary>
    public void PushTagDictionary()
    {
        // A new dictionary with fixed values is pushed on each call. TileSize is 1 << 24 =
        // 16777216.
        this.GetOperands().Push(new PropertyDictionary()
        {
            { "ColorModel", 3 },
            { "Height", 256 },
            { "Width", 256 },
            { "BitsPerComponent", 256 },
            { "Interpolate", 256 },
            { "TileSize", 1 << 24 }
        });
    }
}
