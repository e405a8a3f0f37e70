/*
 * Fills an OdMetadata object's five properties from an XML node, and returns without changes when
 * obj is not OdMetadata or node is null.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;

internal sealed class OdMetadataReader : OdObjectImporter
{
	public override void Import(OdContentLoader loader, OdObject obj, XmlNode node)
	{
		OdMetadata odMetadata = obj as OdMetadata;
		if (odMetadata == null)
		{
			return;
		}
		if (node == null)
		{
			return;
		}
		// Each property is set by calling SvgTransformParser.ReadNodeText on the node's child
		// nodes with a string from StringDecoder, and no read depends on an earlier result.
		odMetadata.CreationDateTime = SvgTransformParser.ReadNodeText(node.ChildNodes, StringDecoder.DecodeString(312968368));
		odMetadata.EditingDuration = SvgTransformParser.ReadNodeText(node.ChildNodes, StringDecoder.DecodeString(312968281));
		odMetadata.EditingCycles = SvgTransformParser.ReadNodeText(node.ChildNodes, StringDecoder.DecodeString(312968317));
		odMetadata.Generator = SvgTransformParser.ReadNodeText(node.ChildNodes, StringDecoder.DecodeString(312968195));
		odMetadata.DocumentStatistics = SvgTransformParser.ReadNodeText(node.ChildNodes, StringDecoder.DecodeString(312968236));
	}
}
