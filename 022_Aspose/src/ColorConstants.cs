/// <summary>
/// Caches the ARGB integers of white and black, computed once at type initialization.
/// </summary>
[ConstantsMarker]
internal static class ColorConstants
{
    static readonly int whiteArgb = Aspose.PSD.Color.White.ToArgb();
    static readonly int blackArgb = Aspose.PSD.Color.Black.ToArgb();
}
