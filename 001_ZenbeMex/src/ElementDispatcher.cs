/*
 * Routes each attribute the base processor visits by its numeric kind. Kinds 2, 3, 8 to 11 and 15
 * are consumed with Skip. Kind 7 goes, together with the sink, to the handler supplied at
 * construction. Every other kind returns untouched.
 */
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Reporting;
using ZenbeMex.Tables;

internal sealed class ElementDispatcher : ElementProcessorBase
{
    private ElementHandler2 handler;

    public ElementDispatcher(ElementHandler2 handler)
    {
        this.handler = handler;
    }

    internal override void Visit(AttributeBase iterator, ElementSink revisionDecision)
    {
        switch ((int)iterator.GetKind())
        {
            default:
                return;
            case 2:
            case 3:
            case 8:
            case 9:
            case 10:
            case 11:
            case 15:
                iterator.Skip();
                return;
            case 7:
                handler.HandleAttribute(iterator, revisionDecision);
                return;
            // Like the default case, these kinds return without calling Skip, so the iterator is
            // left as it is.
            case 4:
            case 5:
            case 6:
            case 12:
            case 13:
            case 14:
                return;
        }
    }
}
