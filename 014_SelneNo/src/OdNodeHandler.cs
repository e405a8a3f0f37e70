/*
 * Overrides styled-child reading with an empty body, so the node's children are not read.
 */
using System.Xml;

internal sealed class OdNodeHandler : OdStyledObjectReader
{
    protected override void ReadStyledChildren( OdDocumentLoader loader,  SelneNo.FileFormats.OpenDocument.OdObject target,  XmlNode node)
    {}
}
