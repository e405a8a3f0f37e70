/// <summary>
/// Finds shape attributes for a font by its name.
/// </summary>
internal interface IFontLookup
{
    ShapeAttributes FindFont(string name);
}
