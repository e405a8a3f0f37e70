/*
 * Copies cached text styling onto a slide shape's text frame. Apply picks the frame by shape kind:
 * an auto shape's frame, a table cell's frame, or for SmartArt the frame passed in. For auto
 * shapes and SmartArt it also turns off fill rotation when this shape's line weight is the
 * negation of its parent's. ApplyTextFrame sets wrapping, margins and anchoring, clears the
 * existing paragraphs, and then rebuilds them from the first child of the cached element through
 * TextFrameWrapper.
 */
using Aspose.Slides;
using Aspose.Slides.SmartArt;
#pragma warning disable
sealed class TextFrameFormatter : ShapeWrapperBase, IComponentBinder
{
    public void Apply(ISlideComponent shape, ITextFrame tf = null)
    {
        {var asAutoShape = shape as IAutoShape;
        if (asAutoShape != null) {
            // The check is on sign-opposite weights: for example 2 here against -2 on the parent
            // sets RotateWithShape to False.
            if (cachedContent.shapeFormat.GetLineWeight() * -1 == GetParent().cachedContent.shapeFormat.GetLineWeight())
                ((IShape)asAutoShape).FillFormat.RotateWithShape = NullableBool.False;
            ApplyTextFrame(this, asAutoShape.TextFrame);
            // An auto shape is handled completely here, so the cell and SmartArt checks below are
            // never reached for it.
            return;
        }}
        { if (shape is ICell cell) { ApplyTextFrame(this, cell.TextFrame); } }
        if (shape is ISmartArtShape smartArtShape) {
            if (cachedContent.shapeFormat.GetLineWeight() * -1 == GetParent().cachedContent.shapeFormat.GetLineWeight())
                ((IShape)smartArtShape).FillFormat.RotateWithShape = NullableBool.False;
            // SmartArt relies on the tf argument, which defaults to null, and ApplyTextFrame does
            // nothing when it is null.
            ApplyTextFrame(this, tf);
        }
    }

    static void ApplyTextFrame(FillFormatContainer service, ITextFrame tf)
    {
        if (tf == null)
            return;
        ElementNode4 textElement = service.GetElement();
        if (textElement == null)
            return;

        var textFrameFormat = tf.TextFrameFormat;
        var style = service.cachedContent.textStyles;
        // Wrapping is only ever switched on; a style that is not wrapped leaves the frame's
        // current setting unchanged.
        if (style.IsWrapped())
            textFrameFormat.WrapText = NullableBool.True;
        textFrameFormat.MarginBottom = style.GetMarginBottom().FloatValue;
        textFrameFormat.MarginRight = style.GetMarginRight().FloatValue;
        textFrameFormat.MarginTop = style.GetMarginTop().FloatValue;
        textFrameFormat.MarginLeft = style.GetMarginLeft().FloatValue;

        // Anchoring comes from the parent's shape format when the parent is a ShapeWrapperBase or
        // SmartArtShapeBase; for any other parent the frame keeps its current anchoring.
        ShapeFormatLoader anchoring = null;
        if (service.GetParent() is ShapeWrapperBase container)
            anchoring = container.cachedContent.shapeFormat.Load();
        else if (service.GetParent() is SmartArtShapeBase shape)
            anchoring = shape.cachedContent.shapeFormat.Load();
        if (anchoring != null)
            textFrameFormat.AnchoringType = anchoring.GetAnchor();

        // The old paragraphs are cleared first, so Fill replaces the text instead of adding to it.
        tf.Paragraphs.Clear();

        new TextFrameWrapper(service, textElement.FirstChildElement() as ElementNode4, tf).Fill((short)0);
    }
}
