/*
 * Reads a connector element from the current token and appends it to parent as a Shape. The
 * connector attributes are seeded with the straight-connector type, filled from the element's
 * attributes and then from its children, and copied to the connector format target. A separate
 * attribute set receives only the border style and is set directly on the shape. Border
 * properties, when given, are copied to the shape's format target first.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapeConnectorWriter
{
    internal static void WriteConnectorShape(DocumentContext3 context, CompositeNode parent, PropertyBag4 properties)
    {
        Shape shape = new Shape((DocumentBase)context.GetDocument());
        if (properties != null)
        {
            properties.CopyTo((BorderStyleTarget)shape.GetFormatTarget());
        }
        ShapeAttributes shapeAttributes = new ShapeAttributes();
        ShapeAttributes connectorAttributes = new ShapeAttributes();
        connectorAttributes.SetAttr(4155, ShapeType.StraightConnector1);
        ReadConnectorAttributes(context, connectorAttributes);
        ShapeImporter.ApplyBorderStyle(context, shapeAttributes);
        ReadConnectorChildren(context, connectorAttributes);
        shape.SetShapeAttributes(shapeAttributes);
        connectorAttributes.CopyTo((BorderStyleTarget)shape.GetConnectorFormatTarget());
        parent.AppendChild(shape);
    }

    private static void ReadConnectorAttributes(DocumentContext3 context, ShapeAttributes attributes)
    {
        context.SetPendingText(null);
        TokenReader4 reader = context.GetCurrentToken();
        // Coordinate values are gathered across all attributes into these four slots and applied
        // once, after the loop.
        double[] coordinates = new double[4];
        context.ReadShapeAttributes(reader, attributes, StringTable.GetString(1247771708));
        while (reader.MoveToNextAttribute())
        {
            // Attributes the common reader declines are matched by name: one is parsed into
            // attribute 771, a fixed set raises a major formatting loss warning, and anything else
            // is reported as unknown.
            if (!context.TryReadCommonAttribute(context, attributes, StringTable.GetString(1247771708)))
            {
                string name = reader.GetLocalName();
                if (name == StringTable.GetString(1247136171))
                {
                    attributes.SetAttr(771, DocumentCodeTables.ParseCyu(reader.GetValue()));
                }
                else if (IsUnsupportedAttribute(name))
                {
                    context.AddWarning(WarningType.MajorFormattingLoss, false, StringTable.GetString(1247771708));
                }
                else
                {
                    context.ReportUnknownAttribute(StringTable.GetString(1247771708), reader.GetLocalName());
                }
                // Runs for each attribute the common reader declined, whichever branch above
                // handled it.
                ScopeHelper.ReadCoordinates(reader, coordinates);
            }
        }
        ScopeHelper.ApplyCoordinates(attributes, coordinates);
    }

    private static bool IsUnsupportedAttribute(string name)
    {
        return name == StringTable.GetString(1247748819)
            || name == StringTable.GetString(1247748803)
            || name == StringTable.GetString(1247748840)
            || name == StringTable.GetString(1247748787)
            || name == StringTable.GetString(1247748772)
            || name == StringTable.GetString(1247024257)
            || name == StringTable.GetString(1247208378);
    }

    private static void ReadConnectorChildren(DocumentContext3 context, ShapeAttributes attributes)
    {
        TokenReader4 reader = context.GetCurrentToken();
        // Among children the common element reader declines, only header names and two other names
        // raise a data loss warning; all others are skipped without notice.
        while (reader.ReadToNextChild(StringTable.GetString(1247771708)))
        {
            if (!context.TryReadCommonElement(attributes))
            {
                string name = reader.GetLocalName();
                if (DocumentContext3.IsHeaderName(name) || name == StringTable.GetString(1247038764) || name == StringTable.GetString(1247024177))
                {
                    context.AddWarning(WarningType.DataLoss, true, StringTable.GetString(1247771708));
                }
            }
        }
    }
}
