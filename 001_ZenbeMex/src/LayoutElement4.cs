/*
 * Base class for layout elements that sit in a doubly linked list under an owner; subclasses
 * supply text output and the render checks. ToText collects text through WriteTo, using a vul
 * built over this element. ResolveSpan walks the items of a bookmark target and lets each item
 * decide whether it renders.
 */
using System.Text;

internal abstract class LayoutElement4
{
    [ZenbeMex.XAttr.LinkAttribute]
    private IBookmarkTarget owner;

    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutElement4 previous;
    [ZenbeMex.XAttr.LinkAttribute]
    private LayoutElement4 next;

    internal abstract void WriteTo(System.Text.StringBuilder builder, vul visitor);
    internal abstract bool IsBreakable();
    internal abstract bool IsEmptyNode();
    protected abstract bool ShouldRender(bool resize, bool resizeFirst);

    protected LayoutElement4()
    {
    }

    internal string ToText()
    {
        vul visitor = new vul(this);
        StringBuilder builder = new StringBuilder();
        WriteTo(builder, visitor);
        return builder.ToString();
    }

    /// <summary>
    /// Does nothing unless this element is itself an IBookmarkTarget.
    /// </summary>
    internal void ResolveSpan()
    {
        IBookmarkTarget wb = this as IBookmarkTarget;
        if (wb == null)
        {
            return;
        }

        LayoutElement4 lastTarget = null;
        var itemEnumerator = new vhw(wb);
        while (itemEnumerator.emzt())
        {
            // The first start node reached while emzw() is true becomes lastTarget. Later start
            // nodes are ignored until it is cleared.
            if ((itemEnumerator.emzw()) && (lastTarget == null))
            {
                if (itemEnumerator.emzv().IsStartNode())
                    lastTarget = itemEnumerator.emzv();
            }

            bool result;

            // Each item is told whether a start node is pending. A false result makes the loop
            // call emzu for that item.
            result = itemEnumerator.emzv().ShouldRender(itemEnumerator.emzw(), lastTarget != null);
            if (!result)
            {
                itemEnumerator.emzu();
            }

            // lastTarget is released when its own item is reached with emzw() false, or when that
            // item declines to render.
            if (itemEnumerator.emzw() == false || result == false)
            {
                if ((object)itemEnumerator.emzv() == (object)lastTarget)
                    lastTarget = null;
            }
        }
    }

    internal IBookmarkTarget GetOwner()
    {
        return owner;
    }

    internal void SetOwner(IBookmarkTarget value)
    {
        owner = value;
    }

    internal LayoutElement4 GetNext()
    {
        return next;
    }

    /// <summary>
    /// Each setter changes only this element's link, so callers must update the neighbor's opposite
    /// link themselves to keep the list consistent.
    /// </summary>
    internal void SetNext(LayoutElement4 value)
    {
        next = value;
    }

    internal LayoutElement4 GetPrevious()
    {
        return previous;
    }

    internal void SetPrevious(LayoutElement4 value)
    {
        previous = value;
    }

    protected virtual bool IsStartNode()
    {
        return false;
    }
}
