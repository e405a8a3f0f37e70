/// <summary>
/// Tries to derive an IFontDescriptor from a font, properties and size; the out result is assigned
/// on every return, even when false.
/// </summary>
internal interface IIntersector
{
    bool TryIntersect(IFontDescriptor font, DocumentProperties3 properties, float size, out IFontDescriptor result);
}
