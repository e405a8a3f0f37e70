/*
 * Matches whenever the document has no first child; the value argument is ignored.
 */
using ZenviNor.Extensions;

internal sealed class NullValueRule : NamedObject
{
    public override bool Matches(IDrawingDocument document, string value)
    {
        return document.FirstChild() == null;
    }
}
