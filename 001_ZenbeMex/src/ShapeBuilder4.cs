/*
 * Builds a DrawingML shape from the reader's current element, or returns null when the element
 * name does not match. The element's attributes carry part ids. Each recognized attribute is read
 * from its part between OpenPart and ClosePart, and the result is stored on a TopLevelFormatProxy
 * attached to the shape. Reading the section part also loads a linked group shape, which is
 * attached to the new shape after all attributes are read. StartNode and EndNode enclose the whole
 * build.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;

using System.Collections.Generic;
using System.Xml;

internal sealed class ShapeBuilder4 : ReaderBase
{
    private readonly ReaderContext context;

    private ShapeBuilder4(ReaderContext importer)
    {
        context = importer;
    }

    internal static ZenbeMex.Drawing.Shape CreateShape(ReaderContext iblImporter)
    {
        var reader = iblImporter.GetReader();
        if (reader.GetLocalName() != StringTable2.Lookup(-2076793966))
        {
            return null;
        }

        var reader2 = new ShapeBuilder4(iblImporter);
        var shape = new ZenbeMex.Drawing.Shape(iblImporter.GetDocument(), ZenbeMex.Drawing.ShapeMarkupLanguage.Dml);
        iblImporter.StartNode(shape);
        var proxy = new TopLevelFormatProxy();
        shape.SetFormatProxy(proxy);
        // Attribute order does not matter, and unrecognized attributes go to SkipElement instead
        // of causing an error.
        while (reader.HasAttributes())
        {
            var until = reader.GetLocalName();
            if (until == StringTable2.Lookup(-2076874028))
            {
                proxy.SetStyleCollection(reader2.ReadProcedure(reader.GetValue()));
            }
            else if (until == StringTable2.Lookup(-2076311557))
            {
                proxy.SetSectionNode(reader2.ReadSection(reader.GetValue()));
            }
            else if (until == StringTable2.Lookup(-2076311566))
            {
                proxy.SetDocumentState(reader2.ReadStyleSettings(reader.GetValue()));
            }
            else if (until == StringTable2.Lookup(-2076311575))
            {
                proxy.SetListFormat(reader2.ReadListFormat(reader.GetValue()));
            }
            else
            {
                ReaderBase.SkipElement(reader);
            }
        }

        var linkedShape = proxy.GetSectionNode().GetLinkedShape();
        // A section without a linked shape leaves the new shape unchanged.
        linkedShape?.AttachTo(shape);

        iblImporter.EndNode(NodeType.Shape);
        return shape;
    }

    private StyleSettingsBuilder ReadStyleSettings(string id)
    {
        context.OpenPart(id);
        var result = DocumentXmlReader.ReadElement(context, id);
        context.ClosePart();
        return result;
    }

    private SectionNode ReadSection(string id)
    {
        context.OpenPart(id);
        var result = SectionReader.Read(context);
        context.ClosePart();
        // The section part is closed before the linked shape loads, so the linked part is opened
        // on its own and not nested inside the section part.
        result.SetLinkedShape(LoadLinkedShape(GetTargetId(result)));
        return result;
    }

    private static string GetTargetId(SectionNode node)
    {
        var text = node.GetRelationshipId();
        // An extension entry under the looked-up key, when present and non-null, replaces the
        // relationship id.
        if (node.HasProperties())
        {
            var extension = node.TabStops()[StringTable2.Lookup(-2076988803)];
            if (extension != null)
            {
                text = extension.GetValue();
            }
        }

        return text;
    }

    private ShapeBase LoadLinkedShape(string id)
    {
        if (!StringHelper.IsValid(id))
        {
            return null;
        }

        // A part whose target is invalid, or that is already loaded, is not read again, so the
        // same part never loads twice here.
        if (!StringHelper.IsValid(context.GetPartTarget(id)) || context.IsPartLoaded(id))
        {
            return null;
        }

        var shapeBase = ReadGroupShapeSafe(id);
        // The group shape is removed from its current parent before it is returned, and
        // CreateShape later attaches it with AttachTo.
        shapeBase?.Remove();
        return shapeBase;
    }

    private ShapeBase ReadGroupShapeSafe(string id)
    {
        ShapeBase result = null;
        try
        {
            context.OpenPart(id);
            result = GroupShapeReader.ReadGroupShape(context);
        }
        catch (XmlException ex)
        {
            // Malformed XML in the linked part turns into a minor formatting-loss warning and a
            // null result. Other exception types propagate, and ClosePart still runs after this
            // catch.
            var message = string.Format(StringTable2.Lookup(-2076311584), StringTable2.Lookup(-2076311985), ex.Message);
            context.AddWarning(WarningType.MinorFormattingLoss, WarningSource.DrawingML, message);
        }

        context.ClosePart();
        return result;
    }

    private ProcedureInfo ReadProcedure(string id)
    {
        context.OpenPart(id);
        var result = ProcedureReader.Read(context, context.GetState());
        context.ClosePart();
        return result;
    }

    private ListFormat3 ReadListFormat(string id)
    {
        context.OpenPart(id);
        var result = ListFormatReader.Read(context, context.GetState());
        context.ClosePart();
        return result;
    }
}
