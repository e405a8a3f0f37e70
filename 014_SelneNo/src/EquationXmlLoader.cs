/*
 * Fills an OdEquation's Name and Formula from two attributes of an XML node, read by
 * SvgTransformParser.ReadAttributeText under decoded attribute names; a source of another type or
 * a null node leaves everything untouched.
 */
using System.Xml;

internal sealed class EquationXmlLoader : OdObjectImporter
{
    protected override void ImportElement(OdContentLoader context, SelneNo.FileFormats.OpenDocument.OdObject source, XmlNode destination)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEquation eq = null;
        // The as cast gives null for non-equations, which the check below turns into a return.
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEquation tmpEq = (source as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEquation);
        if (tmpEq != null)
            eq = tmpEq;

        if (eq == null)
            return;
        if (destination == null)
            return;
        eq.@Name = SvgTransformParser.ReadAttributeText(destination.Attributes, StringDecoder.DecodeString(312999757));
        eq.@Formula = SvgTransformParser.ReadAttributeText(destination.Attributes, StringDecoder.DecodeString(312968608));
    }
}
