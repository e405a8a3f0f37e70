/*
 * Reads typed settings from XML, starting at a document's root element and moving down through
 * child readers that share the same document. Most getters scan only direct children, take the
 * first element with a matching name and parse its inner text. They fall back to the given default
 * when no such element exists or its text does not parse. The Required variants throw
 * InvalidOperationException when the element is missing and let parse errors propagate.
 * GetChildren searches all descendants, not just direct children.
 */
using System;
using System.Collections.Generic;
using System.Xml;

internal sealed class XmlElementReader
{
    private readonly XmlDocument document;

    private readonly XmlElement element;

    public XmlElementReader(XmlDocument document)
    {
        this.document = document;
        element = document.DocumentElement;
    }

    private XmlElementReader(XmlDocument document, XmlElement element)
    {
        this.document = document;
        this.element = element;
    }

    public string GetName()
    {
        return element.Name;
    }

    public List<XmlElementReader> GetChildren(string name)
    {
        // Matches descendants at any depth, in document order. For example, "Item" finds both
        // root/Item and root/Group/Item.
        XmlNodeList elementsByTagName = element.GetElementsByTagName(name);
        List<XmlElementReader> list = new List<XmlElementReader>();
        foreach (XmlNode item in elementsByTagName)
        {
            if (item.NodeType == XmlNodeType.Element)
            {
                XmlElementReader child = new XmlElementReader(document, (XmlElement)item);
                list.Add(child);
            }
        }
        return list;
    }

    public XmlElementReader FindChild(string name)
    {
        // Only direct children are checked. The first match wins, and null means none was found.
        foreach (XmlNode node in element)
        {
            if (node.NodeType == XmlNodeType.Element && node.Name == name)
            {
                return new XmlElementReader(document, (XmlElement)node);
            }
        }
        return null;
    }

    public string GetString(string name, string defaultValue)
    {
        foreach (XmlNode node in element)
        {
            if (node.NodeType == XmlNodeType.Element && node.Name == name)
            {
                // InnerText joins all text under the child, so an empty element returns an empty
                // string, not the default.
                return node.InnerText;
            }
        }
        return defaultValue;
    }

    public bool GetBool(string name, bool defaultValue)
    {
        foreach (XmlNode node in element)
        {
            if (node.NodeType == XmlNodeType.Element && node.Name == name)
            {
                // Only the first matching child is tried. Text that fails to parse, such as "1" or
                // "yes", returns the default; later siblings with the same name are not checked.
                if (bool.TryParse(node.InnerText, out var result))
                {
                    return result;
                }
                return defaultValue;
            }
        }
        return defaultValue;
    }

    public int GetInt(string name, int defaultValue)
    {
        foreach (XmlNode node in element)
        {
            if (node.NodeType == XmlNodeType.Element && node.Name == name)
            {
                // For example, "42" gives 42, while "4.2" or a value beyond the int range returns
                // the default.
                if (int.TryParse(node.InnerText, out var result))
                {
                    return result;
                }
                return defaultValue;
            }
        }
        return defaultValue;
    }

    public int GetRequiredInt(string name)
    {
        foreach (XmlNode item in element)
        {
            if (item.NodeType == XmlNodeType.Element && item.Name == name)
            {
                // A missing element throws InvalidOperationException. Bad text throws int.Parse's
                // own FormatException or OverflowException instead.
                return int.Parse(item.InnerText);
            }
        }
        throw new InvalidOperationException("There is no element in the container with name: " + name);
    }

    public string GetRequiredString(string name)
    {
        foreach (XmlNode item in element)
        {
            if (item.NodeType == XmlNodeType.Element && item.Name == name)
            {
                return item.InnerText;
            }
        }
        throw new InvalidOperationException("There is no element in the container with name: " + name);
    }

    public GalnoRas.Search.Scaling.Configuring.ServiceType GetRequiredServiceType(string name)
    {
        foreach (XmlNode item in element)
        {
            if (item.NodeType == XmlNodeType.Element && item.Name == name)
            {
                // Enum.Parse is case-sensitive here. It also accepts numeric text, even a number
                // that names no member.
                return (GalnoRas.Search.Scaling.Configuring.ServiceType)Enum.Parse(typeof(GalnoRas.Search.Scaling.Configuring.ServiceType), item.InnerText);
            }
        }
        throw new InvalidOperationException("There is no element in the container with name: " + name);
    }

    public GalnoRas.Search.Options.Compression GetCompression(string name, GalnoRas.Search.Options.Compression defaultValue)
    {
        foreach (XmlNode node in element)
        {
            if (node.NodeType == XmlNodeType.Element && node.Name == name)
            {
                try
                {
                    // Any parse failure is replaced by the default. Numeric text such as "99"
                    // still parses and is returned, even if no member has that value.
                    return (GalnoRas.Search.Options.Compression)Enum.Parse(typeof(GalnoRas.Search.Options.Compression), node.InnerText);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }
        return defaultValue;
    }

    public GalnoRas.Search.Options.IndexType GetIndexType(string name, GalnoRas.Search.Options.IndexType defaultValue)
    {
        foreach (XmlNode node in element)
        {
            if (node.NodeType == XmlNodeType.Element && node.Name == name)
            {
                try
                {
                    // Same fallback rule as GetCompression: unknown names give the default,
                    // numeric text is cast through.
                    return (GalnoRas.Search.Options.IndexType)Enum.Parse(typeof(GalnoRas.Search.Options.IndexType), node.InnerText);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }
        return defaultValue;
    }

    public GalnoRas.Search.Options.NumberOfThreads GetNumberOfThreads(string name, GalnoRas.Search.Options.NumberOfThreads defaultValue)
    {
        foreach (XmlNode node in element)
        {
            if (node.NodeType == XmlNodeType.Element && node.Name == name)
            {
                try
                {
                    // Same fallback rule as GetCompression: unknown names give the default,
                    // numeric text is cast through.
                    return (GalnoRas.Search.Options.NumberOfThreads)Enum.Parse(typeof(GalnoRas.Search.Options.NumberOfThreads), node.InnerText);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }
        return defaultValue;
    }
}
