/*
 * Serializes a shape as one XML element. Its attributes carry a flag, the URI of a newly added
 * image part, and two namespace URIs whose form depends on whether compliance is Strict. Its
 * children come from the shape-properties, transform and extension-list writers. GetImageData
 * creates the package part, sets the image's hash key on it and writes the image into it before
 * returning the part URI.
 */
using ZenbeMex.Drawing;

namespace ZenbeMex.Design.DrawingOOXML_WDU
{
    internal static class DrawingXMLWriterWDU
    {
        internal static void Write(ShapeBase shape, DocxWriterContext v)
        {
            ShapeData shape2 = (ShapeData)shape.GetShapeData();
            OoxmlXmlWriter xmlWriter = v.GetXmlWriter();
            bool isStrictSchema11 = v.GetCompliance() == OoxmlComplianceKind.Strict;
            xmlWriter.WriteStartElement(StringTable.Get(-746337125));

            xmlWriter.WriteAttribute(StringTable.Get(-746345292), XmlValueFormatter.FormatBool(shape2.GetHasShapeElement()));

            // The image part is created while the start tag is still open, so its URI can be
            // written as an attribute before any child element is emitted.
            string imageData = GetImageData(shape2, v);

            xmlWriter.WriteAttribute(StringTable.Get(-746338264), imageData);
            xmlWriter.WriteAttribute(StringTable.Get(-746337332),
                NamespaceUris.Get(NamespaceKind.Relationships, isStrictSchema11));
            xmlWriter.WriteAttribute(StringTable.Get(-746337167),
                NamespaceUris.Get(NamespaceKind.W14Markup, isStrictSchema11));

            ShapePropertiesWriter.Write(StringTable.Get(-745998043), shape2, v);
            TransformWriter.Write(StringTable.Get(-746337183), shape2.Transform, v);
            ExtensionListWriter.Write(StringTable.Get(-745998043), shape2.GetExtensions(), v);

            xmlWriter.WriteEndElement(StringTable.Get(-746337125));
        }

        private static string GetImageData(ShapeData shape, DocxWriterContext v)
        {
            string relationshipType;
            PackagePartWriter part;
            string data = shape.GetImageData().GetFileName();
            relationshipType = RelationshipTypes.Get(RelationshipKind.CustomXml, v.GetCompliance() == OoxmlComplianceKind.Strict);
            // The part name is filled with the next number the context gives for this relationship
            // type, so successive images get distinct names.
            string name = string.Format(StringTable.Get(-746337200), v.GetNextPartNumber(relationshipType));
            string partUri;

            part = v.GetPackage().AddPart(v.GetXmlWriter().GetPartUri(), name, data, relationshipType, out partUri);

            part.SetHashKey(shape.GetImageData().GetHashKey());
            DocxWriterContext.WriteImagePart(shape.GetImageData(), shape.GetAnchor(), part, v);
            return partUri;
        }
    }
}
