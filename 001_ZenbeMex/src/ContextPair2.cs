/*
 * Holds a ParagraphContext and a LayoutAction, set once in the constructor and read back through
 * two getters.
 */
using ZenbeMex;

internal sealed class ContextPair2
{
    private readonly ParagraphContext paragraphContext;
    private readonly LayoutAction layoutAction;

    internal ContextPair2(ParagraphContext r, LayoutAction attrNames)
    {
        this.paragraphContext = r;
        this.layoutAction = attrNames;
    }

    internal ParagraphContext GetRootNode() => paragraphContext;

    internal LayoutAction GetSourceContext() => layoutAction;
}
