/*
 * Collects text nodes while an element tree accepts this visitor through zwb. It takes paragraphs'
 * etjh() and shapes' aifj() values and returns them in visit order.
 */
using System.Collections.Generic;

internal sealed class ItemCollector3 : IElementVisitor
{
    private ItemCollector3()
    {
    }

    public static System.Collections.Generic.IList<ITextNode> Collect(DrawingElement d)
    {
        var e = new ItemCollector3();
        d.zwb(e);
        return e.items;
    }

    public override void VisitParagraph(GradientBrush d)
    {
        AddItem(d.etjh());
    }

    public override void VisitShape(TextRun d)
    {
        AddItem((Element4)d.aifj());
    }

    private void AddItem(Element4 d)
    {
        // Null values are ignored, and so are values that are not ITextNode.
        if (d == null)
            return;
        var e = d as ITextNode;
        if (e != null)
            items.Add(e);
    }

    private readonly System.Collections.Generic.List<ITextNode> items = new System.Collections.Generic.List<ITextNode>();
}
