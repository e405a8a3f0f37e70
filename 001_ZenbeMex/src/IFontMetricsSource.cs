/*
 * Font resolver that also builds font runs from name, size and style, optionally with a fallback
 * style, fallback permission and complex-script flag; hidden from COM.
 */
using System.Drawing;
using System.Runtime.InteropServices;

[ComVisible(false)]
internal interface IFontMetricsSource : IFontResolver
{
    FontRun CreateRun(string fontName, float size, FontStyle style);

    FontRun CreateRun(string fontName, float size, FontStyle style, FontStyle fallbackStyle, bool allowFallback, bool isComplexScript);
}
