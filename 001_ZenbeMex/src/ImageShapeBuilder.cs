/*
 * Builds an image Shape on the parser's document. When the current item is an inline picture, the
 * shape is made inline and registered with the document's lists before the base class applies the
 * pending state.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ImageShapeBuilder : ImageShapeHandler
{
    public ImageShapeBuilder(ParserContext context)
        : base(context, new Shape(context.GetDocument(), ShapeType.Image))
    {
    }

    internal override void ApplyPending()
    {
        if (GetCurrentItem().GetKind() == NodeKind4.InlinePicture)
        {
            GetShape().WrapType = WrapType.Inline;
            GetDocument().Lists.RegisterShape(GetShape());
        }
        base.ApplyPending();
    }
}
