/// <summary>
/// Static helpers for a node tree and a token reader. They find attributes and direct child
/// elements by name, wrap text or a stream in a new ArchiveBuilder, render node text, and advance a
/// reader to the next element.
/// </summary>
internal sealed class NodeLookup
{
    internal static string FindChildValue(Node2 node, string name)
    {
        // Only element nodes are searched for attributes; any other node yields null rather than
        // an exception.
        if (!(node is ElementNode5))
        {
            return null;
        }

        ArchiveEntry2 attribute = FindAttribute((ElementNode5)node, name);
        if (attribute != null)
        {
            return attribute.Value;
        }

        return null;
    }

    internal static string FindChildValueMatch(Node2 node, string name, bool ignoreCase)
    {
        if (!(node is ElementNode5))
        {
            return null;
        }

        ArchiveEntry2 attribute = FindAttributeMatch((ElementNode5)node, name, ignoreCase);
        if (attribute != null)
        {
            return attribute.Value;
        }

        return null;
    }

    internal static ElementNode5 FindChildNode(Node2 node, string name)
    {
        // Scans only direct children, in sibling order, and returns the first element whose Name
        // equals name exactly. Deeper descendants are not searched.
        for (Node2 child = node.FirstChild(); child != null; child = child.NextSibling())
        {
            if (child.NodeType == NodeKind2.Element && child.Name == name)
            {
                return (ElementNode5)child;
            }
        }

        return null;
    }

    public static ArchiveBuilder ParseText(string text)
    {
        return ParseString(text, null, false);
    }

    public static ArchiveBuilder ParseString(string text, FilterBase filter, bool flag)
    {
        ArchiveBuilder builder = new ArchiveBuilder();
        builder.AddFileWithFlags(text, flag, false);
        return builder;
    }

    public static ArchiveBuilder ParseStream(System.IO.Stream stream, FilterBase filter, bool flag)
    {
        ArchiveBuilder builder = new ArchiveBuilder();
        builder.SetOwner(filter);
        builder.AddStreamWithFlags(stream, flag, false);
        return builder;
    }

    public static ArchiveBuilder ParseStreamDefault(System.IO.Stream stream)
    {
        ArchiveBuilder builder = new ArchiveBuilder();
        builder.AddStreamWithFlags(stream, false, false);
        return builder;
    }

    public static AttributeValue GetAttributeValue(ElementNode5 element, string name, string namespaceUri)
    {
        return element.GetAttribute(name, namespaceUri);
    }

    public static ArchiveEntry2 FindAttribute(ElementNode5 element, string name)
    {
        AttributeList attributes = element.Attributes();
        // Uses C# string equality, which is ordinal and case-sensitive; the first match in
        // attribute order wins.
        for (int index = 0, count = attributes.Count; index < count; index++)
        {
            ArchiveEntry2 attribute = attributes[index];
            if (attribute.Name == name)
            {
                return attribute;
            }
        }

        return null;
    }

    public static ArchiveEntry2 FindAttributeMatch(ElementNode5 element, string name, bool ignoreCase)
    {
        AttributeList attributes = element.Attributes();
        for (int index = 0, count = attributes.Count; index < count; index++)
        {
            ArchiveEntry2 attribute = attributes[index];
            // With ignoreCase, the attribute's local name is compared case-insensitively. Without
            // it, the full Name is compared exactly, so the two modes can match different
            // attributes for the same name.
            if (ignoreCase)
            {
                if (StringHelpers.EqualsIgnoreCase(attribute.GetLocalName(), name))
                {
                    return attribute;
                }
            }
            else if (attribute.Name == name)
            {
                return attribute;
            }
        }

        return null;
    }

    public static string RenderText(Node2 node, bool formatted)
    {
        // Formatted is set on the node itself and stays set after rendering.
        node.Formatted = formatted;
        return node.Render();
    }

    public static string GetNodeText(Node2 node)
    {
        return node.GetText();
    }

    public static bool ReadToElement(TokenReader reader)
    {
        // Calls Read past attributes, text and any other kind until an element is current (true).
        // It also stops at an end element, which is consumed with ReadEnd (false), or at kind None
        // (false).
        while (true)
        {
            switch (reader.GetNodeKind())
            {
                default:
                    break;

                case NodeKind2.Element:
                    return true;

                case NodeKind2.EndElement:
                    reader.ReadEnd();

                    return false;

                case NodeKind2.None:
                    return false;

                case NodeKind2.Attribute:
                    break;

                case NodeKind2.Text:
                    break;
            }

            reader.Read();
        }
    }
}
