/*
 * Loads styled OpenDocument objects but applies no node attributes, because the override is empty.
 */
using SelneNo.FileFormats.OpenDocument;
using System.Xml;

internal sealed class OdNodeReader : OdStyledObjectLoader
{
    protected override void ApplyNodeAttributes(OdContentLoader loader, OdObject target, XmlNode node)
    {
    }
}
