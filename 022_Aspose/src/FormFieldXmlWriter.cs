/*
 * Writes a form field node as a fixed sequence of keyed values and rebuilds it in CreateNode, with
 * abstract hooks where subclasses add their own content. Writing emits name, read-only flag,
 * value, appearance flag and opacity, then the subclass details, the appearance subtree, the
 * origin and the subclass finish hook. Reading applies whichever common keys are present, then the
 * appearance, and subclass details last, so subclasses see the common fields already set.
 */
using System.Drawing;
using Aspose.Rendering;

/// <summary>
/// Base serializer for form fields.
/// </summary>
internal abstract class FormFieldXmlWriter : NodeSerializer
{
    protected abstract void WriteFormFieldDetails(GarmenixFormField field, StreamBackedSource2 writer);

    protected abstract void FinishFormField(GarmenixFormField field, StreamBackedSource2 writer);

    protected abstract void ReadFormFieldDetails(GarmenixFormField field, NodeValueParser parser);

    protected abstract GarmenixFormField CreateFormField();

    protected FormFieldXmlWriter()
    {
    }

    protected override void WriteContent(GarmenixNode node, StreamBackedSource2 writer)
    {
        // The node must be a GarmenixFormField; any other node gives null here and the first
        // member call on it fails.
        GarmenixFormField field = node as GarmenixFormField;
        writer.GetCache().WriteText(StringTable.DecodeString(2109505418), field.GetName());
        writer.GetCache().WriteValue(StringTable.DecodeString(2109718445), field.IsReadOnly());
        writer.GetCache().WriteText(StringTable.DecodeString(2109718493), field.GetFieldValue());
        writer.GetCache().WriteValue(StringTable.DecodeString(2109718478), field.HasAppearance());
        writer.GetCache().WriteValue(StringTable.DecodeString(2109718498), field.GetOpacity());
        this.WriteFormFieldDetails(field, writer);
        // The subtree is written only when the flag is set and an appearance exists, so a set flag
        // with no appearance writes no element.
        if (field.HasAppearance() && field.GetAppearance() != null)
        {
            writer.GetCache().StartElement(StringTable.DecodeString(2109718288));
            this.WriteNodeTree(field.GetAppearance(), writer);
            writer.GetCache().EndElement();
        }

        writer.GetCache().WriteValue(StringTable.DecodeString(2109649717), field.GetOrigin());
        this.FinishFormField(field, writer);
    }

    private void WriteNodeTree(GarmenixNode node, StreamBackedSource2 writer)
    {
        // The serializer found for each node writes it, and the EndElement below closes it only
        // after the children, so each child stays nested inside its parent.
        writer.FindItem(node).WriteNode(node, writer);
        GarmenixCompositeNode composite = node as GarmenixCompositeNode;
        if (composite != null)
        {
            this.WriteChildren(composite, writer);
        }

        writer.GetCache().EndElement();
    }

    private void WriteChildren(GarmenixCompositeNode composite, StreamBackedSource2 writer)
    {
        for (int i = 0; i < composite.GetChildCount(); i++)
        {
            this.WriteNodeTree(composite[i], writer);
        }
    }

    internal void ReadAppearance(GarmenixFormField field, NodeValueParser parser)
    {
        DocumentNode appearance;
        if (parser.TryGetNode(StringTable.DecodeString(2109718288), out appearance) && appearance.HasNodes())
        {
            // Only the first node under the appearance key is used; if it is not a GarmenixCanvas
            // the appearance is set to null.
            field.SetAppearance(appearance.GetFirstNode() as GarmenixCanvas);
        }
    }

    protected override GarmenixNode CreateNode(NodeValueParser parser)
    {
        GarmenixFormField field = this.CreateFormField();

        // Each common value is applied only if its key is present, so missing keys keep the
        // defaults of the instance from CreateFormField.
        string name;
        if (parser.TryGetString(StringTable.DecodeString(2109505418), out name))
        {
            field.SetName(name);
        }

        bool readOnly;
        if (parser.TryGetBoolean(StringTable.DecodeString(2109718445), out readOnly))
        {
            field.SetReadOnly(readOnly);
        }

        string fieldValue;
        if (parser.TryGetString(StringTable.DecodeString(2109718493), out fieldValue))
        {
            field.SetFieldValue(fieldValue);
        }

        float opacity;
        if (parser.TryGetSingle(StringTable.DecodeString(2109718498), out opacity))
        {
            field.SetOpacity(opacity);
        }

        PointF origin;
        if (parser.TryGetPointF(StringTable.DecodeString(2109649717), out origin))
        {
            field.SetOrigin(origin);
        }

        this.ReadAppearance(field, parser);
        this.ReadFormFieldDetails(field, parser);
        return field;
    }
}
