using System;
using System.Xml;

/// <summary>
/// Represents the properties specific for pseudo-SVG data.
/// </summary>
internal sealed class XmlDeclarationReader : MetadataReaderBase, IDocumentParser
{
	public XmlDeclarationReader()
	{
	}

	/// <summary>
	/// Returns the instruction for pseudo-SVG data
	/// </summary>
	/// <param name="xmlDocument">The instance of the <see cref="XmlDocument" /> class.</param>
	/// <returns>The instruction.</returns>
	public static XmlProcessingInstruction FindXmlDeclaration(XmlDocument xmlDocument)
	{
		var nodes = xmlDocument.ChildNodes;
		// Scans the document's children from last to first and skips whitespace. The scan stops at
		// the first node that is not a processing instruction, so only instructions after the last
		// other node are found.
		for (var i = nodes.Count - 1; i >= 0; i--)
		{
			var node = nodes[i];
			if (node.NodeType == XmlNodeType.Whitespace ||
			    node.NodeType == XmlNodeType.SignificantWhitespace)
			{
				continue;
			}

			if (node.NodeType != XmlNodeType.ProcessingInstruction)
			{
				break;
			}

			var instruction = node as XmlProcessingInstruction;
			// The target is compared case-insensitively, and the last matching instruction in the
			// document wins.
			if (instruction != null && instruction.Target.Equals("svg", StringComparison.OrdinalIgnoreCase))
			{
				return instruction;
			}
		}

		return null;
	}

	/// <summary>
	/// Extracts the options from metadata of psuedo-SVG.
	/// </summary>
	/// <param name="xmlDocument">The instance of the <see cref="XmlDocument" /> class.</param>
	/// <returns>The options for psuedo-SVG.</returns>
	public EnabledState ParseStandalone(XmlDocument xmlDocument)
	{
		if (xmlDocument == null)
		{
			throw new ArgumentNullException("xmlDocument");
		}

		var instruction = XmlDeclarationReader.FindXmlDeclaration(xmlDocument);
		if (instruction == null)
		{
			// The message carries the whole InnerXml of the document, which may be long.
			throw new ProfileException($"Unable to find pseudo-SVG instructions in the input data: {xmlDocument.InnerXml}");
		}

		// A missing compression attribute becomes an empty string, which falls to the default case
		// and throws.
		var value = XmlAttributeHelper.d(instruction, "compression") ?? string.Empty;

		bool enabled;
		// Only "true" or "false" in any letter case are accepted.
		switch (value.ToLower())
		{
			case "false":
				enabled = false;
				break;
			case "true":
				enabled = true;
				break;
			default:
				throw new ProfileException($"Unable to parse TIFFCompressions instruction value in the input data: {xmlDocument.InnerXml}");
		}

		return new EnabledState(enabled);
	}
}
