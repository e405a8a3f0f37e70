/*
 * Builds an ellipse Shape from the reader's current element and appends it to the parent node.
 * Read seeds an attribute set with the ellipse type, then ReadAttributes and ReadChildren fill it
 * and warn about content they drop. Formatting and attributes reach the shape only after both
 * passes.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class EllipseShapeReader
{
    internal static void Read(OCZ reader, CompositeNode parent, qCF context, String elementName)
    {
        reader.HK(true);
        var name = reader.YK().s();
        Shape shape = new Shape(reader.eK());
        if (context != null)
        {
            context.j(shape.f());
        }
        mUy formatting = new mUy();
        mUy shapeAttrs = new mUy();
        // Key 4155 is set to Ellipse up front, so the type is present even when no attribute sets
        // it.
        shapeAttrs.m(4155, ShapeType.Ellipse);
        ReadAttributes(reader, shapeAttrs, elementName);
        yC7.t(reader, formatting);
        EllipseShapeReader.ReadChildren(reader, name, shape, shapeAttrs);
        shape.um(formatting);
        // This runs after ReadChildren because w3 may still add entries to shapeAttrs while
        // children are read.
        shapeAttrs.j(shape.Om());
        parent.AppendChild<Shape>(shape);
        reader.HK(false);
    }

    private static void ReadChildren(OCZ reader, String elementName, Shape shape, mUy shapeAttrs)
    {
        var xmlReader = reader.YK();
        while (xmlReader.t(elementName))
        {
            // A child is skipped when R3 or w3 consumes it, or when tK rejects its name; only the
            // remainder warn.
            if (OCZ.R3(reader, shape) || reader.w3(shapeAttrs) || !OCZ.tK(xmlReader.s()))
            {
                continue;
            }
            reader.e3(WarningType.DataLoss, true, elementName);
        }
    }

    private static void ReadAttributes(OCZ reader, mUy shapeAttrs, string elementName)
    {
        reader.mK(null);

        bCZ xmlReader = reader.YK();
        reader.A3(xmlReader, shapeAttrs, elementName);

        while (xmlReader.I())
        {
            if (reader.s3(reader, shapeAttrs, elementName))  // check for customized implementation
                continue;

            string attributeName = xmlReader.s();
            if (attributeName == YFP.O(-745837306))
            {
                // This attribute warns of data loss only on one element name and is dropped
                // silently elsewhere.
                if (elementName == YFP.O(-746003473))
                {
                    reader.e3(WarningType.DataLoss, false, elementName);
                }
            }
            else if (attributeName == YFP.O(-745935263)
                || attributeName == YFP.O(-746557640)
                || attributeName == YFP.O(-746557656)
                || attributeName == YFP.O(-745954555)
                || attributeName == YFP.O(-745954546)
                || attributeName == YFP.O(-746557670)
                || attributeName == YFP.O(-746557693))
            {
                // These attributes are not stored; each one raises a formatting-loss warning.
                reader.e3(WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                reader.Y3(elementName, xmlReader.s());
            }
        }
    }
}
