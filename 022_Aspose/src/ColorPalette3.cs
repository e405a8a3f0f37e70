/// <summary>
/// Sealed OverlayRenderer subclass with no members, so it adds nothing to its base.
/// </summary>
internal sealed class ColorPalette3 : OverlayRenderer
{
}
