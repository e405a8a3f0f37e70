using GalnoRas.Metadata.Standards.Xmp;
using System.Xml;

/// <summary>Maps XML nodes to XMP array types.</summary>
internal static class XmpArrayTypeMapper
{
    /// <summary>Converts an XML node type to an XMP node type.</summary>
    /// <param name="xmlNode">The XML node.</param>
    /// <returns>Converted XMP node type or null.</returns>
    public static XmpArrayType? GetArrayType(XmlNode xmlNode)
    {
        // Matching is on the qualified name, prefix included, and is case-sensitive.
        switch (xmlNode.Name)
        {
            case "rdf:Seq":
                return XmpArrayType.Ordered;
            case "rdf:Bag":
                return XmpArrayType.Unordered;
            case "rdf:Alt":
                return XmpArrayType.Alternative;
        }

        // Any other node name, including other rdf elements, yields null.
        return null;
    }
}
