/*
 * Loads a StringTag from an XML document that holds exactly one element with a given tag name in a
 * given namespace. CanLoad and Load both go through FindRootElement, so when CanLoad returns true,
 * Load builds a tag from that element's attributes.
 */
using System;
using System.Xml;
using ZenviNor.CadExceptions;

internal sealed class XmpMetadataReader3 : StoreBase, IXmlLoader
{
    public bool CanLoad(XmlDocument document)
    {
        return FindRootElement(document) != null;
    }

    public StringTag Load(XmlDocument document)
    {
        XmlElement element = FindRootElement(document);
        if (element == null)
        {
            return null;
        }
        if (element.NamespaceURI != ResourceStrings2.GetString(-923407038))
        {
            throw new XmpException(string.Format(ResourceStrings2.GetString(-923407011), document.InnerXml));
        }
        StringTag tag = new StringTag();
        if (element.HasAttributes)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                // One specific attribute sets the tag's main value, with an empty value stored as
                // null; every other attribute is stored under its qualified name, prefix included.
                if (attribute.Name == ResourceStrings2.GetString(-923407243))
                {
                    tag.SetValue(string.IsNullOrEmpty(attribute.Value) ? null : attribute.Value);
                }
                else
                {
                    tag.SetValue(attribute.Name, attribute.Value);
                }
            }
        }
        return tag;
    }

    private XmlElement FindRootElement(XmlDocument document)
    {
        if (document == null)
        {
            // A null document throws here, so CanLoad throws as well instead of returning false.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923407096));
        }
        XmlNodeList nodes = document.GetElementsByTagName(ResourceStrings2.GetString(-923407511));
        // Zero matches and several matches both mean the document is not handled.
        if (nodes.Count != 1)
        {
            return null;
        }
        XmlElement element = nodes[0] as XmlElement;
        if (element == null)
        {
            return null;
        }
        if (element.NamespaceURI != ResourceStrings2.GetString(-923407038))
        {
            return null;
        }
        return element;
    }
}
