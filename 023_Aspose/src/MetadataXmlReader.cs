/*
 * Finds a metadata element in an XML document by tag name and namespace, then copies its
 * attributes into a ParameterSet as name/value pairs.
 */
using System;
using System.Xml;

internal sealed class MetadataXmlReader : MetadataReaderBase, IMetadataReader
{
    public MetadataXmlReader()
    {
    }

    public static XmlElement FindMetadataElement(XmlDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596775172));
        }

        XmlNodeList nodes = document.GetElementsByTagName(ResourceCache.Lookup(596806624));
        XmlElement result = null;
        // Only the first element with the tag, in document order, is checked. If its namespace
        // differs, null is returned even when a later element matches.
        if (nodes.Count >= 1)
        {
            XmlElement element = (XmlElement)nodes[0];
            if (element.NamespaceURI == ResourceCache.Lookup(596806610))
            {
                result = element;
            }
        }
        return result;
    }

    public ParameterSet Read(XmlDocument document)
    {
        XmlElement element = FindMetadataElement(document);
        if (element == null)
        {
            return null;
        }

        // An element without attributes still yields an empty set rather than null.
        ParameterSet parameters = new ParameterSet();
        if (element.HasAttributes)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                parameters.SetValue(attribute.Name, attribute.Value);
            }
        }
        return parameters;
    }
}
