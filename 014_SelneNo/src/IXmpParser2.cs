/// <summary>
/// Parses an XmlDocument into an XMP RDF root.
/// </summary>
internal interface IXmpParser2
{
    SelneNo.Xmp.XmpRdfRoot Parse(System.Xml.XmlDocument document);
}
