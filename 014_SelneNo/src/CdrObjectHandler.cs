/*
 * Loads styled objects but ignores node attributes, because the override has an empty body.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;

internal sealed class CdrObjectHandler : OdStyledObjectLoader
{
    #region methods

    protected override void ApplyNodeAttributes(OdContentLoader context, OdObject obj, XmlNode node)
    {
    }

    #endregion
}
