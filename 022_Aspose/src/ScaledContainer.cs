/*
 * Layout block whose size is its width and current height. CreateShape and CreateImage build nodes
 * through the factory's active view and add each one as a child before returning it.
 */
using System.Drawing;

#pragma warning disable HAA0301 // Closure allocation source

internal class ScaledContainer : LayoutBlock
{
    public ScaledContainer(float blockWidth, ColorModel anchor, PageLayoutBuilder builder) : base(blockWidth, anchor, builder)
    {
    }

    public override SizeF Children()
    {
        return new SizeF(width, GetHeight());
    }

    public virtual StackLayout CreateShape(float size, ColorModel model)
    {
        StackLayout stack = nodeFactory.GetActiveView().xkh(model, size, (LayoutBlock)this);
        Add(stack);
        return stack;
    }

    public virtual ImageNode CreateImage(System.Drawing.Image image, ColorModel model)
    {
        ImageNode node = nodeFactory.GetActiveView().xkh(image, model);
        Add(node);
        return node;
    }

    public override LayoutBlock CloneBlock()
    {
        // The clone gets the same width, anchor, factory and owner context, but none of the
        // children added to this block.
        var clone = new ScaledContainer(width, GetAnchor(), nodeFactory);
        clone.SetAnchor(GetAnchor());
        if (GetOwnerContext() != null) {
            clone.AttachOwnerContext(GetOwnerContext());
        }
        return clone;
    }
}
