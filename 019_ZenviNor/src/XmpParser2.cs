/*
 * Reads XMP metadata from an XmlDocument into a list of schemas, one per namespace. The loader
 * provides a prefix-to-namespace map, and ParseProperty adds to it while parsing. Read requires
 * exactly one root element with the resource-named tag, collects that root's description children,
 * and merges any schemas with the same title across descriptions. ParseDescription turns the
 * prefixed attributes and element children of each description into properties. Simple values
 * become text, array elements become item lists, and nested fields become structures. Any failure
 * other than an XmpException is rethrown as an XmpException that wraps the original.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZenviNor.CadExceptions;

/// <summary>
/// Reads XMP schemas and their properties from an XML document
/// </summary>
internal sealed class XmpParser2 : StoreBase, IXmlDocumentReader
{
    private readonly IXmlDocumentLoader loader;

    public XmpParser2(IXmlDocumentLoader loader)
    {
        if (loader == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923407075));
        }

        this.loader = loader;
    }

    public ItemList3 Read(XmlDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923406622));
        }

        // The returned namespace map is shared by all descriptions in this document.
        var namespaces = this.loader.LoadDocument(document);
        var result = new ItemList3();
        var rootNodes = document.GetElementsByTagName(ResourceStrings2.GetString(-923408013));
        // Zero or several matching root elements both raise an XmpException naming the expected
        // tag.
        if (rootNodes.Count == 0)
        {
            throw new XmpException(string.Format(ResourceStrings2.GetString(-923406601), ResourceStrings2.GetString(-923408013)));
        }

        if (rootNodes.Count > 1)
        {
            throw new XmpException(string.Format(ResourceStrings2.GetString(-923406630), ResourceStrings2.GetString(-923408013)));
        }

        var descriptions = new List<XmlNode>();
        foreach (XmlNode child in rootNodes[0].ChildNodes)
        {
            // Child names are compared case-insensitively, and only matching children are parsed.
            if (child.Name.Equals(ResourceStrings2.GetString(-923406719), StringComparison.OrdinalIgnoreCase))
            {
                descriptions.Add(child);
            }
        }

        foreach (var description in descriptions)
        {
            IEnumerable<PropertyBag2> schemas;
            try
            {
                schemas = this.ParseDescription(namespaces, description as XmlElement);
            }
            catch (XmpException)
            {
                // XmpException passes through unchanged, so only other exceptions are wrapped
                // below.
                throw;
            }
            catch (Exception e)
            {
                throw new XmpException(ResourceStrings2.GetString(-923406693), e);
            }

            if (schemas != null)
            {
                foreach (var schema in schemas)
                {
                    // A schema title already in the result gets the new properties merged into it
                    // rather than added as a second entry.
                    var existing = result.FindByName(schema.GetTitle());
                    if (existing == null)
                    {
                        result.AddItem(schema);
                    }
                    else
                    {
                        existing.MergeFrom(schema);
                    }
                }
            }
        }

        return result;
    }

    private IEnumerable<PropertyBag2> ParseDescription(ConfigSettings namespaces, XmlElement element)
    {
        if (string.IsNullOrEmpty(element.NamespaceURI))
        {
            // A description without a namespace is rejected, and its inner XML is put into the
            // message.
            throw new XmpException(string.Format(ResourceStrings2.GetString(-923406779), element.InnerXml));
        }

        // Keyed by namespace URI, so all properties in one namespace fall into a single schema.
        var schemas = new Dictionary<string, PropertyBag2>();
        foreach (XmlAttribute attribute in element.Attributes)
        {
            // Unprefixed attributes are skipped, and so are attributes with either of two
            // resource-named prefixes; the rest count as properties.
            if (string.IsNullOrEmpty(attribute.Prefix))
            {
                continue;
            }

            if (!attribute.Prefix.Equals(ResourceStrings2.GetString(-923396443), StringComparison.OrdinalIgnoreCase)
                && !attribute.Prefix.Equals(ResourceStrings2.GetString(-923406844), StringComparison.OrdinalIgnoreCase))
            {
                this.ParseProperty(attribute, schemas, namespaces);
            }
        }

        foreach (XmlNode child in element.ChildNodes)
        {
            if (child.NodeType == XmlNodeType.Element)
            {
                this.ParseProperty(child, schemas, namespaces);
            }
        }

        var list = new List<PropertyBag2>();
        foreach (var pair in schemas)
        {
            list.Add(pair.Value);
        }

        return list;
    }

    private void ParseProperty(XmlNode node, Dictionary<string, PropertyBag2> schemas, ConfigSettings namespaces)
    {
        // Every prefix is registered except for one resource-named namespace, which ParseChildren
        // later finds missing in the map.
        if (node.NamespaceURI != ResourceStrings2.GetString(-923408059))
        {
            namespaces.AddProperty(node.Prefix, node.NamespaceURI);
        }

        PropertyBag2 schema;
        if (!schemas.ContainsKey(node.NamespaceURI))
        {
            // A new schema takes its name from the stripped prefix and is filed under the node's
            // namespace URI.
            schema = XmpPropertyFactory.CreateSchema(TextSanitizer2.StripPrefix(node.Prefix), node.NamespaceURI, false);
            schemas.Add(node.NamespaceURI, schema);
        }
        else
        {
            schema = schemas[node.NamespaceURI];
        }

        // In System.Xml an attribute's value is a text child node, so prefixed attributes with a
        // value also take this path and become text properties.
        if (node.ChildNodes.Count > 0)
        {
            this.ParseChildren(schema, node, namespaces);
            return;
        }

        if (node.Attributes.Count > 0)
        {
            NodeBase4 structure = null;
            foreach (XmlAttribute attribute in node.Attributes)
            {
                if (!string.IsNullOrEmpty(attribute.Prefix) && !string.IsNullOrEmpty(attribute.NamespaceURI))
                {
                    var namespaceUri = attribute.NamespaceURI;
                    if (namespaceUri == ResourceStrings2.GetString(-923406838))
                    {
                        // The two resource-named namespaces each create their structure type once
                        // and reuse it for later attributes, while any other namespace starts a
                        // new NodeBase4 and replaces the previous one.
                        if (structure == null)
                        {
                            structure = new ConfigSettings2();
                        }
                    }
                    else if (namespaceUri == ResourceStrings2.GetString(-923406395))
                    {
                        if (structure == null)
                        {
                            structure = new DocumentProperties2();
                        }
                    }
                    else
                    {
                        structure = new NodeBase4(attribute.Prefix, attribute.NamespaceURI);
                    }

                    structure.SetField(attribute.Name, attribute.Value);
                    // Each namespaced attribute also registers its prefix and namespace on the
                    // schema.
                    schema.SetAttribute(attribute.Prefix, attribute.NamespaceURI);
                }
            }

            if (structure != null)
            {
                // Only the last structure built is stored, under the node's qualified name.
                schema[node.Name] = structure;
            }
        }
    }

    private void ParseChildren(PropertyBag2 schema, XmlNode node, ConfigSettings namespaces)
    {
        if (node.HasChildNodes)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.NodeType)
                {
                    case XmlNodeType.Element:
                    {
                        MarkupElement array = null;
                        // One of the three array tags becomes an array of the matching kind,
                        // stored under the enclosing property's name instead of the array tag's.
                        if (this.IsArray(child))
                        {
                            var name = child.Name;
                            if (name == ResourceStrings2.GetString(-923408325))
                            {
                                array = new MarkupElement(XmpArrayKind.Alternative);
                            }
                            else if (name == ResourceStrings2.GetString(-923406402))
                            {
                                array = new MarkupElement(XmpArrayKind.Ordered);
                            }
                            else if (name == ResourceStrings2.GetString(-923406464))
                            {
                                array = new MarkupElement(XmpArrayKind.Unordered);
                            }
                        }

                        if (array != null)
                        {
                            schema[node.Name] = array;
                            this.ParseArrayItems(array, child);
                        }
                        else
                        {
                            // Any other element is searched for text with the same schema.
                            this.ParseChildren(schema, child, namespaces);
                        }

                        break;
                    }

                    case XmlNodeType.Text:
                    {
                        // When the node's prefix is not in the map, the parent is read as a
                        // structure instead and the node's other children are skipped.
                        var namespaceUri = namespaces.GetProperty(node.Prefix);
                        if (namespaceUri == null)
                        {
                            this.ParseStructure(schema, node.ParentNode, namespaces);
                            return;
                        }

                        var key = node.Name;
                        // In the schema's own namespace the key is rebuilt from a resource format,
                        // the schema identifier and the local name.
                        if (namespaceUri == schema.GetTitle())
                        {
                            key = string.Format(ResourceStrings2.GetString(-923294776), schema.GetIdentifier(), node.LocalName);
                        }

                        schema.SetText(key, child.Value);
                        break;
                    }
                }
            }
        }
        else
        {
            // A node without children is stored as text under its qualified name.
            schema.SetText(node.Name, node.InnerText);
        }
    }

    private bool IsArray(XmlNode node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923406446));
        }

        // Exact, case-sensitive comparison against the three array tag names.
        return node.Name == ResourceStrings2.GetString(-923408325)
            || node.Name == ResourceStrings2.GetString(-923406402)
            || node.Name == ResourceStrings2.GetString(-923406464);
    }

    private void ParseArrayItems(MarkupElement array, XmlNode node)
    {
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.NodeType == XmlNodeType.Element)
            {
                // Element children count only when their lowercased name matches the item tag;
                // those are searched for text, and other elements are ignored.
                if (child.Name.ToLower() == ResourceStrings2.GetString(-923407876))
                {
                    this.ParseArrayItems(array, child);
                }
            }
            else if (child.NodeType == XmlNodeType.Text)
            {
                // Every text node at any nesting under the array becomes one item, in document
                // order.
                array.AddItem(child.Value);
            }
        }
    }

    private void ParseStructure(PropertyBag2 schema, XmlNode node, ConfigSettings namespaces)
    {
        var namespaceUri = namespaces.GetProperty(node.Prefix);
        var key = node.Name;
        if (namespaceUri == schema.GetTitle())
        {
            key = string.Format(ResourceStrings2.GetString(-923294776), schema.GetIdentifier(), node.LocalName);
        }

        // Several text children can lead to the same parent, so a key already filled is not built
        // again.
        if (schema.HasKey(key))
        {
            return;
        }

        NodeBase4 structure = null;
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.NodeType == XmlNodeType.Element)
            {
                // The structure type comes from the first element child's namespace; every element
                // child after that adds a field to the same object.
                if (structure == null)
                {
                    var childNamespace = child.NamespaceURI;
                    if (childNamespace == ResourceStrings2.GetString(-923406838))
                    {
                        structure = new ConfigSettings2();
                    }
                    else if (childNamespace == ResourceStrings2.GetString(-923406395))
                    {
                        structure = new DocumentProperties2();
                    }
                    else
                    {
                        structure = new NodeBase4(child.Prefix, child.NamespaceURI);
                    }
                }

                // Fields take the child's qualified name and its full inner text.
                structure.SetField(child.Name, child.InnerText);
            }
        }

        if (structure != null)
        {
            // The schema records the structure's prefix and namespace before the structure is
            // stored under the key.
            schema.SetAttribute(structure.GetPrefix(), structure.GetNamespaceUri());
            schema[key] = structure;
        }
    }
}
