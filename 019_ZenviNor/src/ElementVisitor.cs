/*
 * Base visitor whose two DrawElement overloads do nothing until a subclass overrides them.
 */
using ZenviNor.FileFormats.CF2;

internal class ElementVisitor
{
    internal virtual void DrawElement(CF2DrawnElement drawnElem)
    {
    }
    
    internal virtual void DrawElement(CF2Text text)
    {
    }
}
