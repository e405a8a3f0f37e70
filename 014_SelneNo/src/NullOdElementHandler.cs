/*
 * OpenDocument styled-object reader whose child-reading step does nothing, so styled children are
 * skipped.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;

internal sealed class NullOdElementHandler : OdStyledObjectReader
{
    protected override void ReadStyledChildren(OdDocumentLoader loader, OdObject element, XmlNode node)
    {
    }
}
