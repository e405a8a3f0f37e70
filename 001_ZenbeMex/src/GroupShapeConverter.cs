/// <summary>
/// Builds a group shape from the reader's current element. It reads the element's attributes,
/// applies the shape style of a looked-up style image and any passed properties, then reads child
/// elements. The group is appended to the parent only if it gained children or the parent is itself
/// a group shape. Before appending, its size and coordinate origin are fitted to the children's
/// bounding box. Attributes outside the handled set raise warnings rather than errors.
/// </summary>
internal static class GroupShapeConverter
{
    internal static void InsertGroupShape(DocumentContext3 context, ZenbeMex.CompositeNode parent, PropertyBag4 properties)
    {
        ZenbeMex.Drawing.GroupShape group = new ZenbeMex.Drawing.GroupShape(context.GetDocument());
        ReadAttributes(context, group);
        DrawingImage image = (DrawingImage)context.GetStyles()[context.GetPendingText(), StringTable.GetString(1247600415), context.GetStyleScope(), true];
        // The style is applied only when the lookup found an image and that image has a shape
        // style.
        if (!(image == null || !(image.GetShapeStyle() != null)))
        {
            image.GetShapeStyle().ApplyTo(group.GetShapeAttributes());
        }
        // Passed properties are applied after the style, so a property set in both ends up with
        // the passed value.
        if (properties != null)
        {
            properties.ApplyTo(group.GetFormattingAttributes());
        }
        ReadChildren(context, group, properties);
        // An empty group under a non-group parent is discarded; inside another group it is kept
        // even when empty.
        if (!(group.GetChildNodes(ZenbeMex.NodeType.Any, false).Count > 0 || (object)parent is ZenbeMex.Drawing.GroupShape))
        {
            return;
        }
        FitToChildren(group);
        parent.AppendChild<ZenbeMex.Drawing.GroupShape>(group);
    }
    private static void FitToChildren(ZenbeMex.Drawing.ShapeBase shape)
    {
        // A childless group keeps its size and origin untouched.
        if (!(shape.GetChildNodes(ZenbeMex.NodeType.Any, false).Count > 0))
        {
            return;
        }
        // Extremes start at opposite limits, so the first child alone sets all four.
        double minLeft = double.MaxValue;
        double minTop = double.MaxValue;
        double maxRight = double.MinValue;
        double maxBottom = double.MinValue;
        foreach (ZenbeMex.Drawing.ShapeBase child in shape.GetChildNodes(ZenbeMex.NodeType.Any, false))
        {
            minLeft = System.Math.Min(child.Left, minLeft);
            minTop = System.Math.Min(child.Top, minTop);
            maxRight = System.Math.Max(child.Right, maxRight);
            maxBottom = System.Math.Max(child.Bottom, maxBottom);
        }
        {
            // Extents are truncated to int. For example, children spanning left 10 to right 110
            // and top 20 to bottom 70 give a size of 100 by 50 and an origin of (10, 20).
            System.Drawing.Size size = new System.Drawing.Size((int)(maxRight - minLeft), (int)(maxBottom - minTop));
            // Size is replaced when either dimension is positive. A zero-by-zero box keeps the old
            // size but still gets the new origin and position.
            if (size.Height > 0 || size.Width > 0)
            {
                shape.CoordSize = size;
                shape.Width = size.Width;
                shape.Height = size.Height;
            }
            shape.SetCoordOriginX((int)minLeft);
            shape.SetCoordOriginY((int)minTop);
            // Left and Top are reset from the absolute position only after the origin has been
            // updated.
            shape.Left = shape.GetAbsoluteLeft();
            shape.Top = shape.GetAbsoluteTop();
        }
    }
    private static void ReadAttributes(DocumentContext3 context, ZenbeMex.Drawing.ShapeBase shape)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (true)
        {
            if (!reader.MoveToNextAttribute())
            {
                break;
            }
            // Common attributes and style links are consumed first; only what remains is matched
            // by name.
            if (context.TryReadCommonAttribute(reader) || context.ApplyStyleLink(context, shape.GetShapeAttributes(), StringTable.GetString(1247743922)))
            {
                continue;
            }
            string name = reader.GetLocalName();
            if (name == StringTable.GetString(1247103008))
            {
                // This one attribute is stored raw under key 4154 in the shape attributes.
                shape.GetShapeAttributes().SetAttribute(4154, reader.GetValue());
                continue;
            }
            // These names are reported as major formatting loss and then dropped without being
            // stored.
            if (name == StringTable.GetString(1247750866)
                || name == StringTable.GetString(1247139446)
                || name == StringTable.GetString(1247144043)
                || name == StringTable.GetString(1247022065)
                || name == StringTable.GetString(1247750728)
                || name == StringTable.GetString(1247750883)
                || name == StringTable.GetString(1247753090)
                || name == StringTable.GetString(1247750782)
                || name == StringTable.GetString(1247750759)
                || name == StringTable.GetString(1247750806)
                || name == StringTable.GetString(1247750786))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.GetString(1247080718));
                continue;
            }
            // Any other name is reported as an unsupported attribute.
            context.WarnUnsupportedAttribute(StringTable.GetString(1247080718), reader.GetLocalName());
        }
    }
    private static void ReadChildren(DocumentContext3 context, ZenbeMex.Drawing.ShapeBase shape, PropertyBag4 properties)
    {
        TokenReader4 reader = context.GetCurrentToken();
        // Walks the element's child elements one at a time until the reader leaves the element.
        while (reader.ReadToNextChild(StringTable.GetString(1247080718), TokenKind.Element))
        {
            // A child read successfully marks the context as having content.
            if (DocumentContext3.ReadChildNode(context, shape, properties, null, StringTable.GetString(1247080718)))
            {
                context.SetHasContent(true);
            }
            else if (!context.TryReadShapeElement(shape.GetShapeAttributes()) && DocumentContext3.IsHeaderName(reader.GetLocalName()))
            {
                context.Warn(ZenbeMex.WarningType.DataLoss, true, StringTable.GetString(1247080718));
            }
        }
    }
}
