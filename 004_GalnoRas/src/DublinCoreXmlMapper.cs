using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.DublinCore;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Maps Dublin Core metadata to and from XML nodes
/// </summary>
internal sealed class DublinCoreXmlMapper
{
	/// <summary>
	/// The ReadDublinCorePackage
	/// </summary>
	/// <param name="node">The node<see cref="System.Xml.XmlNode"/></param>
	/// <returns>The <see cref="DublinCorePackage"/></returns>
	public DublinCorePackage ReadDublinCorePackage(System.Xml.XmlNode node, PropertyAccessLevels accessContext)
	{
		System.Xml.XmlNode metadataNode;
		GalnoRas.Metadata.Standards.DublinCore.DublinCorePackage result = new GalnoRas.Metadata.Standards.DublinCore.DublinCorePackage(node, accessContext);
		foreach (System.Xml.XmlNode child in node.ChildNodes)
		{
			if (!IsDublinCoreElement(child))
			{
				continue;
			}

			metadataNode = child;
			// The property key is the local name with a "dc:" prefix, and InnerText gives the
			// unescaped text content.
			result.SetValue(ConvertToMetadataPropertyName(metadataNode.LocalName), new GalnoRas.Metadata.Common.PropertyValue(metadataNode.InnerText));
		}

		return result;
	}

	/// <summary>
	/// The WriteDublinCoreNodes
	/// </summary>
	/// <param name="metadataSection">The metadataSection<see cref="DublinCorePackage"/></param>
	/// <param name="node">The node<see cref="System.Xml.XmlNode"/></param>
	public void WriteDublinCoreNodes(GalnoRas.Metadata.Standards.DublinCore.DublinCorePackage metadataSection, System.Xml.XmlNode node)
	{
		System.Xml.XmlNode metadataNode;
		string metadataPropertyName;
		string metadataValue;
		HashSet<string> existingProperties = new HashSet<string>();
		// Matches are gathered before any change, because removing children while enumerating the
		// node would break the enumeration.
		List<System.Xml.XmlNode> foundNodes = new List<System.Xml.XmlNode>();
		foreach (System.Xml.XmlNode child in node)
		{
			if (!IsDublinCoreElement(child))
			{
				continue;
			}

			metadataNode = child;
			foundNodes.Add(metadataNode);
		}

		foreach (System.Xml.XmlNode child in foundNodes)
		{
			metadataPropertyName = ConvertToMetadataPropertyName(child.LocalName);
			// An element is kept only when the package holds a string value under the same name;
			// otherwise it is removed.
			if (metadataSection.Contains(metadataPropertyName) && (metadataSection[metadataPropertyName].Value.Type == GalnoRas.Metadata.Common.MetadataPropertyType.String))
			{
				metadataValue = (string) metadataSection[metadataPropertyName].Value.RawValue;
				// InnerText replaces all content and escapes markup in the value.
				child.InnerText = metadataValue;
				// Recorded so the last loop does not append a second element for the same name.
				existingProperties.Add(metadataPropertyName);
			}
			else
			{
				node.RemoveChild(child);
			}
		}

		foreach (GalnoRas.Metadata.Common.MetadataProperty metadataProperty in metadataSection)
		{
			if (!existingProperties.Contains(metadataProperty.Name) && (metadataProperty.Value.Type == GalnoRas.Metadata.Common.MetadataPropertyType.String))
			{
				// The property name is used as a qualified name, so "dc:title" gives prefix "dc",
				// local name "title" in the Dublin Core namespace.
				System.Xml.XmlNode newNode = node.OwnerDocument.CreateNode(XmlNodeType.Element, metadataProperty.Name, "http://purl.org/dc/elements/1.1/");
				newNode.InnerText = (string) metadataProperty.Value.RawValue;
				node.AppendChild(newNode);
			}
		}
	}

	/// <summary>
	/// The IsDublinCoreElement
	/// </summary>
	/// <param name="node">The node<see cref="System.Xml.XmlNode"/></param>
	/// <returns>The <see cref="bool"/></returns>
	public bool IsDublinCoreElement(System.Xml.XmlNode node)
	{
		System.Xml.XmlNode metadataNode;
		metadataNode = node;
		// Only the namespace is checked, by exact ordinal comparison; any local name qualifies.
		return string.Equals(metadataNode.NamespaceURI, "http://purl.org/dc/elements/1.1/");
	}

	/// <summary>
	/// The ConvertToMetadataPropertyName
	/// </summary>
	/// <param name="nodeLocalName">The nodeLocalName<see cref="string"/></param>
	/// <returns>The <see cref="string"/></returns>
	private string ConvertToMetadataPropertyName(string nodeLocalName)
	{
		// Example: "title" becomes "dc:title".
		return string.Format("{0}:{1}", "dc", nodeLocalName);
	}

	/// <summary>
	/// The ConvertToNodeLocalName
	/// </summary>
	/// <param name="metadataPropertyName">The metadataPropertyName<see cref="string"/></param>
	/// <returns>The <see cref="string"/></returns>
	private string ConvertToNodeLocalName(string metadataPropertyName)
	{
		string metadataPropertyName2;
		metadataPropertyName2 = metadataPropertyName;
		// Example: "dc:title" becomes "title"; the input must be at least three characters long.
		return metadataPropertyName2.Substring(3);
	}
}
