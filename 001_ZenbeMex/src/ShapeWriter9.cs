/*
 * Prepares a shape read from markup and attaches it to its parent. In compatibility mode, unset
 * shape properties 129 to 132 are first set to 0. Then attributes are read, field codes are
 * processed and the shape is appended, so the properties are final before the shape is added.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Reads the attributes and field codes of a shape and adds the shape to its parent.
/// </summary>
internal static class ShapeWriter9
{
    internal static void WriteShape(DocumentContext9 context, CompositeNode parent, Shape shape)
    {
        context.SetPendingName(null);
        if (context.IsCompatibilityMode())
        {
            for (int key = 129; key <= 132; key++)
            {
                // Only missing values are filled, so properties that are already set keep their
                // values.
                if (shape.GetShapeProps().GetValue(key) == null)
                    shape.GetShapeProps().SetValue(key, 0);
            }
        }

        ReadAttributes(context, shape);
        ReadFieldCodes(context, shape);
        context.AppendShape(parent, shape);
    }


    private static void ReadAttributes(DocumentContext9 context, Shape shape)
    {
        PathDataStream reader = context.GetReader();
        // NaN marks an attribute as absent. NaN <= 0 is false, so a missing attribute removes
        // nothing.
        double primaryValue = double.NaN;
        double secondaryValue = double.NaN;

        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076429442))
            {
                primaryValue = MathUtils.ParseDouble(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076429459))
            {
                secondaryValue = MathUtils.ParseDouble(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076429527) ||
                     name == StringTable2.Lookup(-2076429480) ||
                     name == StringTable2.Lookup(-2076588321) ||
                     name == StringTable2.Lookup(-2076306496) ||
                     name == StringTable2.Lookup(-2076903949))
            {
                // These recognized attributes are not applied, and each one raises a major
                // formatting loss warning.
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076298122));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable2.Lookup(-2076298122), reader.GetLocalName());
            }
        }

        DrawingDefaults props = shape.GetShapeProps();
        // A value of zero or below removes property 4132. secondaryValue only ever removes 4131.
        if (primaryValue <= 0d)
            props.Remove(4132);
        if (secondaryValue <= 0d)
            props.Remove(4131);

        // A positive value is stored only when 4132 is not already set, and 190 is then set to
        // true. For example, 2.5 with no existing value stores 2.5 and true.
        if (props.GetValue(4132) == null && primaryValue > 0d)
        {
            props.SetValue(4132, primaryValue);
            props.SetValue(190, true);
        }
    }


    private static void ReadFieldCodes(DocumentContext9 context, Shape shape)
    {
        FieldResultUpdater.ProcessFieldCodes(context, StringTable2.Lookup(-2076298122), shape);
    }
}
