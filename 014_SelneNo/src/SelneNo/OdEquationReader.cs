/*
 * Fills an OdEquation's Name and Formula from the NAME and FORMULA attributes of an XML node.
 * Targets of any other type, and null nodes, are ignored without error.
 */
namespace SelneNo
{
    using System.Xml;
    using SelneNo.FileFormats.OpenDocument;
    using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

    internal sealed class OdEquationReader : OdNodeReader
    {
        public OdEquationReader()
        {
        }

        protected override void ReadNode(OdDocumentLoader loader, OdObject target, XmlNode node)
        {
            OdEquation equation = target as OdEquation;
            if (equation == null)
            {
                return;
            }

            if (node == null)
            {
                return;
            }

            equation.Name = OdXmlParser.ReadStringAttribute(node.Attributes, @"NAME");
            equation.Formula = OdXmlParser.ReadStringAttribute(node.Attributes, @"FORMULA");
        }
    }
}
