/// <summary>
/// Reads an OpenDocument styled object but skips its styled children, because ReadStyledChildren is
/// overridden to do nothing.
/// </summary>
internal sealed class OpenDocumentObjectHandler : OdStyledObjectReader
{
	public OpenDocumentObjectHandler(){}
	protected override void ReadStyledChildren(OdDocumentLoader a, SelneNo.FileFormats.OpenDocument.OdObject b, System.Xml.XmlNode c){}
}
