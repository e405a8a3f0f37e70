/*
 * Fills an OdMetadata object from the text of named child elements of an XML element, with one
 * child per metadata field.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;

#region Classes

/// <summary>
/// Metadata handler.
/// </summary>
internal sealed class OdMetadataLoader : OdNodeReader
{
	public OdMetadataLoader()
	{
	}

	/// <summary>
	/// Processes the specified OpenDocument object.
	/// </summary>
	/// <param name="loader">The document loader.</param>
	/// <param name="odObject">Object that we process.</param>
	/// <param name="element">Document element.</param>
	public override void Read(OdDocumentLoader loader, OdObject odObject, XmlNode element)
	{
		// Objects that are not OdMetadata, or a missing element, are ignored without error and
		// leave the object unchanged.
		var odMetadata = odObject as OdMetadata;
		if (odMetadata == null)
		{
			return;
		}

		if (element == null)
		{
			return;
		}

		// Each field is set from ReadChildText for its own child name, looked up among the
		// element's direct children.
		odMetadata.CreationDateTime = OdXmlParser.ReadChildText(element.ChildNodes, StringTable.GetString(1522716934));
		odMetadata.EditingDuration = OdXmlParser.ReadChildText(element.ChildNodes, StringTable.GetString(1522717177));
		odMetadata.EditingCycles = OdXmlParser.ReadChildText(element.ChildNodes, StringTable.GetString(1522717149));
		odMetadata.Generator = OdXmlParser.ReadChildText(element.ChildNodes, StringTable.GetString(1522717111));
		odMetadata.DocumentStatistics = OdXmlParser.ReadChildText(element.ChildNodes, StringTable.GetString(1522717090));
	}
}

#endregion
