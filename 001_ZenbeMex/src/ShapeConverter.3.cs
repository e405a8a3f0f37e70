/// <summary>
/// Builds a callout shape from the current reader element and appends it to a parent node.
/// AppendShape flags the context as inside a callout while it works, copies font entries, seeds the
/// shape type, then parses attributes, adjustments and child elements. It copies both attribute
/// maps onto the shape. Attribute parsing presets three values from the height and rescales two
/// coordinate attributes into shape units.
/// </summary>
internal static class ShapeConverter {
    internal static void AppendShape(DocumentContext9 context, ZenbeMex.CompositeNode parent, FontProperties font) {
        context.SetInCallout(true);
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape((ZenbeMex.DocumentBase)context.GetDocument());
        if (font != null) {
            font.CopyEntriesTo((PropertyMap)shape.GetFontAttributes());
        }
        DrawingDefaults adjustments = new DrawingDefaults();
        DrawingDefaults attributes = new DrawingDefaults();
        // The shape type is seeded before any attribute is parsed.
        attributes.SetValue(4155, ZenbeMex.Drawing.ShapeType.BorderCallout2);
        ParseCalloutAttributes(context, attributes);
        ShapeUtils.ReadAdjustments(context, adjustments);
        AddAdjustmentHandles(context, shape, attributes);
        // Key 190 is set to false after ReadAdjustments, replacing any value read for it.
        adjustments.SetValue(190, false);
        shape.ApplyAttributes(adjustments);
        attributes.CopyEntriesTo((PropertyMap)shape.GetShapeAttributes());
        parent.AppendChild(shape);
        context.SetInCallout(false);
    }
    private static void ParseCalloutAttributes(DocumentContext9 context, DrawingDefaults attributes) {
        context.SetAttributeContext(null);
        string name;
        PathDataStream reader = context.GetReader();
        // 21600 is used when key 4126 is absent. Keys 328 and 330 get half of it, for example
        // 10800.
        int height = 21600;
        object heightValue = attributes.GetValue(4126);
        if (heightValue != null) {
            height = (int)heightValue;
        }
        attributes.SetValue(327, 0);
        attributes.SetValue(328, height / 2);
        attributes.SetValue(330, height / 2);
        context.ReadCommonAttributes(reader, attributes, StringTable2.Lookup(-2076442001));
        while (reader.HasAttributes()) {
            // Generic attributes are tried first; only those it does not handle reach the name
            // checks below.
            if (!context.TryReadAttribute(context, attributes, StringTable2.Lookup(-2076442001))) {
                name = reader.GetLocalName();
                if (name == StringTable2.Lookup(-2076306561)) {
                    int width = 21600;
                    object widthValue = attributes.GetValue(4125);
                    if (widthValue != null) {
                        width = (int)widthValue;
                    }
                    // Key 4131 must hold a boxed double, because the cast unboxes. Example: width
                    // 21600, key 4131 = 1000 and a value of 500 give 500 * 21.6 = 10800 for key
                    // 331 and 5400 for key 329.
                    double scaleX = width / (double)attributes.GetValue(4131);
                    int offsetX = (int)(MathUtils.ParseDouble(reader.GetValue()) * scaleX);
                    attributes.SetValue(331, offsetX);
                    attributes.SetValue(329, offsetX / 2);
                } else if (name == StringTable2.Lookup(-2076306591)) {
                    // Same scaling on the vertical axis, using the height and key 4132.
                    double scaleY = height / (double)attributes.GetValue(4132);
                    attributes.SetValue(332, (int)(MathUtils.ParseDouble(reader.GetValue()) * scaleY));
                } else if (IsIgnoredAttribute(name)) {
                    // Listed names produce a formatting-loss warning; any other unhandled name
                    // produces an unsupported-attribute warning.
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076442001));
                } else {
                    context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076442001), reader.GetLocalName());
                }
            }
        }
    }
    private static bool IsIgnoredAttribute(string name) {
        return name == StringTable2.Lookup(-2076306549)
            || name == StringTable2.Lookup(-2076306499)
            || name == StringTable2.Lookup(-2076304612)
            || name == StringTable2.Lookup(-2076306516)
            || name == StringTable2.Lookup(-2076306478)
            || name == StringTable2.Lookup(-2076306444)
            || name == StringTable2.Lookup(-2076306464)
            || name == StringTable2.Lookup(-2076306916)
            || name == StringTable2.Lookup(-2076306936)
            || name == StringTable2.Lookup(-2076306895)
            || name == StringTable2.Lookup(-2076306496)
            || name == StringTable2.Lookup(-2076903949)
            || name == StringTable2.Lookup(-2076914704)
            || name == StringTable2.Lookup(-2076847148)
            || name == StringTable2.Lookup(-2076940081)
            || name == StringTable2.Lookup(-2076306854);
    }
    private static void AddAdjustmentHandles(DocumentContext9 context, ZenbeMex.Drawing.Shape shape, DrawingDefaults attributes) {
        PathDataStream reader = context.GetReader();
        while (reader.ReadNextElement(StringTable2.Lookup(-2076442001))) {
            // A data-loss warning is raised only when neither the shape-element nor the formula
            // reader consumed the element and its name is a known element.
            if (!DocumentContext9.ReadShapeElement(context, shape) && !context.ReadFormulas(attributes) && DocumentContext9.IsKnownElement(reader.GetLocalName())) {
                context.Warn(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076442001));
            }
        }
    }
}
