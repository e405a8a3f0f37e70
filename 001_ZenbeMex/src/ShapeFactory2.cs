/*
 * Creates a new shape through a DocumentBuilder and renders its content. CreateContext validates
 * the shape type, builds the shape and fills a ShapeContext with size, wrap type and parent-shape
 * area. It then inserts the shape at the builder position, and the public creators run
 * ShapeWriter8 on that context. CreatePositionedShape also sets the position, the relative
 * anchors, a wrap polygon and four shape attributes before rendering. IsTextWrappable and
 * IsLinkable classify shape types, and their results are stored on the context.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeFactory2
{
    public ShapeFactory2()
    {
    }

    internal static Shape CreateShape(DocumentBuilder builder, ShapeType shapeType, double width, double height, WrapType wrapType)
    {
        ShapeContext context = CreateContext(builder, shapeType, width, height, wrapType);
        // The shape is already in the document when RenderShape runs, because CreateContext
        // inserted it.
        RenderShape(context);
        return context.GetShape();
    }

    internal static Shape CreatePositionedShape(DocumentBuilder builder, ShapeType shapeType, RelativeHorizontalPosition relHorPos, double left, RelativeVerticalPosition relVertPos, double top, double width, double height, WrapType wrapType)
    {
        ShapeContext context = CreateContext(builder, shapeType, width, height, wrapType);

        // Position and anchors are set on the already inserted shape, before RenderShape runs.
        context.GetShape().Top = top;
        context.GetShape().Left = left;
        context.GetShape().RelativeVerticalPosition = relVertPos;
        context.GetShape().RelativeHorizontalPosition = relHorPos;

        ApplyWrapPolygon(context);

        // Every positioned shape gets these four fixed attribute values.
        context.GetShape().SetShapeAttr(0x384, 114300);
        context.GetShape().SetShapeAttr(0x386, 114300);
        context.GetShape().SetShapeAttr(0x385, 0);
        context.GetShape().SetShapeAttr(0x387, 0);

        RenderShape(context);
        return context.GetShape();
    }

    internal static bool IsTextWrappable(Shape shape)
    {
        // A shape that cannot hold text is excluded, except Balloon. Balloon goes on to the
        // switch, is not among the listed types and so counts as wrappable.
        if (!shape.CanHaveText() && shape.ShapeType != ShapeType.Balloon)
        {
            return false;
        }

        switch (shape.ShapeType)
        {
            // These arrow callouts can pass the text check but are still reported as not
            // wrappable.
            case ShapeType.LeftArrowCallout:
            case ShapeType.RightArrowCallout:
            case ShapeType.UpArrowCallout:
            case ShapeType.DownArrowCallout:
            case ShapeType.LeftRightArrowCallout:
            case ShapeType.UpDownArrowCallout:
            case ShapeType.QuadArrowCallout:
                return false;

            default:
                return true;
        }
    }

    internal static bool IsLinkable(Shape shape)
    {
        // Line is accepted before CanBeLinked is consulted, so it is linkable whatever that
        // returns.
        if (shape.ShapeType == ShapeType.Line)
            return true;

        if (!shape.CanBeLinked())
            return false;

        switch (shape.ShapeType)
        {
            // Flow-chart connectors pass CanBeLinked but are still excluded.
            case ShapeType.FlowChartConnector:
            case ShapeType.FlowChartOffpageConnector:
                return false;
            default:
                return true;
        }
    }

    private static ShapeContext CreateContext(DocumentBuilder builder, ShapeType shapeType, double width, double height, WrapType wrapType)
    {
        Shape shape = CreateBaseShape(builder, shapeType, wrapType);
        ShapeContext context = new ShapeContext();
        context.SetInGroup(builder.IsInsideGroupShape());
        ApplyParentArea(builder, context);
        context.SetShapeType(shapeType);
        context.SetShape(shape);
        context.SetWidth(width);
        context.SetHeight(height);
        // SetShape must come before these two calls, because both read the shape back from the
        // context.
        context.SetLinkable(IsLinkable(context.GetShape()));
        context.SetTextWrappable(IsTextWrappable(context.GetShape()));
        context.SetWrapType(wrapType);
        // Pending content built from the filled context is attached only for the InsertNode call
        // and is cleared right after it.
        shape.SetPendingContent((CloneableNode3)ShapeWriter8.CreateNode(context));
        builder.InsertNode(shape);
        shape.SetPendingContent(null);
        return context;
    }

    private static Shape CreateBaseShape(DocumentBuilder builder, ShapeType shapeType, WrapType extWrapType)
    {
        // Check if the shape can be created in a current context.
        if (!ShapeBase.CanCreate(shapeType))
            throw new NotSupportedException("Cannot create the shape of such type in this context");
        if (ShapeType.Group == shapeType)
            throw new NotSupportedException("Group shapes are not supported");
        if (UnitFormatter.ShouldIncludeShapeType(shapeType, true))
            throw new NotSupportedException("Inline shapes are not supported");
        if (shapeType == ShapeType.Image)
            throw new NotSupportedException("This shape type is not supported");

        // Inside a group, creation is refused unless the parent group has markup and that markup
        // is not Dml.
        if (builder.IsInsideGroupShape())
        {
            // The cast relies on IsInsideGroupShape meaning that the current node's parent is a
            // GroupShape.
            GroupShape parentShape = (GroupShape)builder.CurrentNode.ParentNode;

            if (parentShape.GetMarkup() == null)
                throw new NotSupportedException("Cannot create a shape inside a group when group shape has whatever text wrapping type except the inline");

            if (parentShape.GetMarkup().GetKind() == ShapeType2.Dml)
                throw new NotSupportedException("Only shapes with the VML markup language are supported for inserting inside a group");
        }

        Document doc = builder.Document.GetOwnerDocument();
        if (doc != null)
        {
            // The parse state is created on first use and is reset before each new shape.
            if (doc.GetParseState() == null)
                doc.SetParseState(new ParseState3());

            doc.GetParseState().Reset();
        }

        Shape newShape = new Shape(builder.Document, ShapeMarkupLanguage.Dml) {WrapType = extWrapType};

        newShape.SetShapeType(shapeType);
        // Each created shape takes the next id from the builder's document.
        newShape.SetShapeId(builder.Document.GetNextShapeId());
        return newShape;
    }

    private static void ApplyParentArea(DocumentBuilder builder, ShapeContext context)
    {
        // The context keeps its default area unless the builder is not at the end of a paragraph
        // and the current node's parent is a Shape.
        if (!builder.IsAtEndOfParagraph && builder.CurrentNode.ParentNode.NodeType == NodeType.Shape)
        {
            Shape parentShape = (Shape)builder.CurrentNode.ParentNode;

            if (parentShape.GetMarkup() != null)
            {
                ShapeType2 markupLang = parentShape.GetMarkup().GetKind();

                // Relative area is set only for Vml and VmlLegacy parents, but parent width and
                // height are copied for any parent that has markup.
                context.SetRelativeArea(markupLang == ShapeType2.Vml || markupLang == ShapeType2.VmlLegacy);
                context.SetParentWidth((float)parentShape.Width);
                context.SetParentHeight((float)parentShape.Height);
            }
        }
    }

    private static void RenderShape(ShapeContext context)
    {
        ShapeWriter8 writer = new ShapeWriter8(context);
        writer.Render();
    }

    private static void ApplyWrapPolygon(ShapeContext context)
    {
        // A polygon is added only for Through or Tight wrapping, and any other wrap type leaves
        // the shape unchanged.
        if (context.GetWrapType() != WrapType.Through && context.GetWrapType() != WrapType.Tight)
            return;

        Shape shape = context.GetShape();
        // The shape type is read back from shape attribute 0x103B, not taken from the context.
        ShapeType shapeType = (ShapeType)shape.GetShapeAttrs()[0x103B];
        CoordinatePair[] wrapPolygon;

        // The checks are tried in order. Parent-area types use the parent size, fixed-polygon
        // types use the argument-free Build, supported alignments get a polygon built for the
        // specific shape, and everything else gets the default.
        if (ShapeContext.UsesParentArea(shapeType))
            wrapPolygon = WrapPolygonBuilder.Build(context.GetParentWidth(), context.GetParentHeight());
        else if (ShapeContext.HasFixedPolygon(shapeType))
            wrapPolygon = WrapPolygonBuilder.Build();
        else if (ShapeContext.SupportsAlignment(context.GetAlignment()))
            wrapPolygon = WrapPolygonBuilder.Build(shape, shapeType, context.GetParentWidth(), context.GetParentHeight());
        else
            wrapPolygon = WrapPolygonBuilder.BuildDefault();

        shape.SetShapeAttr(0x383, wrapPolygon);
    }
}
