/*
 * Resolves run properties from a font name and style, as a fallback, or from existing properties
 * plus a code point.
 */
using System.Drawing;

internal interface IFontResolver
{
    TextRunProperties Resolve(string fontName, FontStyle style);

    TextRunProperties ResolveFallback(string fontName, FontStyle style);

    TextRunProperties Resolve(TextRunProperties properties, int codePoint, bool isComplexScript);
}
