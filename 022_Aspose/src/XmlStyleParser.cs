/*
 * Makes two passes over XML and drives a visitor through the nodes. ParseStream records the start
 * position and runs ParseEmbeddedData, which collects base64 blocks for a visitor that also
 * implements IXmlBlockWriter. It then rewinds and runs ParseTextReader, which forwards element
 * opens, closes and text to the visitor. In that second pass the element holding the blocks is
 * skipped, so its content reaches the visitor only as blocks. Errors in either pass are sent to
 * the optional error sink by message and then rethrown.
 */
using System.IO;
using System.Xml;

/// <summary>
/// Scans XML data and passes its nodes to a visitor.
/// </summary>
internal sealed class XmlStyleParser
{
    private IXmlStateful visitor;
    private ITagScope errorSink;
    /// <summary>
    /// This static default is shared by every parser created afterwards.
    /// </summary>
    private static ITagScope defaultErrorSink;

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlStyleParser" /> class.
    /// </summary>
    public XmlStyleParser()
    {
        // The default is copied once at construction, so changing it later does not affect
        // existing parsers.
        if (GetDefaultErrorSink() != null)
        {
            SetErrorSink(GetDefaultErrorSink());
        }
    }

    internal static ITagScope GetDefaultErrorSink()
    {
        return defaultErrorSink;
    }

    internal static void SetDefaultErrorSink(ITagScope value)
    {
        defaultErrorSink = value;
    }

    public void SetErrorSink(ITagScope sink)
    {
        errorSink = sink;
    }

    /// <summary>
    /// Sets the visitor
    /// </summary>
    /// <param name="xmlVisitor">node visitor</param>
    public void SetVisitor(IXmlStateful xmlVisitor)
    {
        visitor = xmlVisitor;
    }

    /// <summary>
    /// Process document
    /// </summary>
    /// <param name="stream">The stream containing XML data</param>
    public void ParseStream(Stream stream)
    {
        // The stream must be seekable, because the position is restored between the two passes.
        var streamPosition = stream.Position;
        // Setting XmlResolver to null stops the reader from fetching external resources that the
        // document references.
        this.ParseEmbeddedData(new XmlTextReader(stream) { XmlResolver = null });
        stream.Position = streamPosition;
        this.ParseTextReader(new XmlTextReader(stream) { XmlResolver = null });
    }

    /// <summary>
    /// Process document
    /// </summary>
    /// <param name="xmlReader">xml reader</param>
    public void ParseTextReader(XmlTextReader xmlReader)
    {
        try
        {
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element.
                        OpenElement(xmlReader);
                        break;
                    case XmlNodeType.EndElement: // Like element but with '/' for closing
                        CloseElement(xmlReader);
                        break;

                    case XmlNodeType.Text:
                        visitor.LoadXmlFile(xmlReader.Value);

                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            OpenElement(xmlReader);
                        }
                        else if (xmlReader.NodeType == XmlNodeType.EndElement)
                        {
                            CloseElement(xmlReader);
                        }

                        break;

                    case XmlNodeType.Whitespace:
                        visitor.LoadXmlFile(xmlReader.Value);
                        break;

                    case XmlNodeType.Attribute:
                        break;

                    case XmlNodeType.SignificantWhitespace:
                        break;
                }
            }
        }
        catch (System.Exception e)
        {
            if (errorSink != null)
            {
                // The sink receives only the exception message.
                errorSink.PopTag(e.Message);
            }

            // A bare throw keeps the original exception and its stack trace.
            throw;
        }
    }

    internal void ParseEmbeddedData(XmlReader xmlReader)
    {
        // Without a block-writer visitor this pass reads nothing, so rewinding afterwards is
        // harmless.
        if (!(this.visitor is IXmlBlockWriter writer))
        {
            return;
        }

        try
        {
            // State carries across nodes: index comes from a block element's attribute and buf
            // from the latest text node. A block is written at the matching end tag only when both
            // are set, so an attribute of 3 with the text AQID gives WriteBlock(3, [1, 2, 3]).
            byte[] buf = null;
            int index = -1;
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        string nodeName = xmlReader.Name;
                        // On the container element the reader moves forward to the block-holding
                        // element. If there is no such child, the pass ends.
                        if (nodeName == StringTable.DecodeString(2109716872))
                        {
                            if (xmlReader.Read())
                            {
                                if (!(xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == StringTable.DecodeString(2109503910))
                                    && !xmlReader.ReadToNextSibling(StringTable.DecodeString(2109503910)))
                                {
                                    return;
                                }

                                // The reader is swapped for the subtree reader, so the loop
                                // continues only inside that element and stops at its end.
                                xmlReader = xmlReader.ReadSubtree();
                            }
                        }
                        else if (nodeName == StringTable.DecodeString(2109654961))
                        {
                            if (xmlReader.MoveToAttribute(StringTable.DecodeString(2109489005)) && int.TryParse(xmlReader.Value, out index))
                            {
                                // Clearing buf keeps text from an earlier element from being
                                // written under the new index.
                                buf = null;
                            }
                            else
                            {
                                // A missing or non-numeric attribute sets index to -1, so the
                                // matching end tag writes nothing.
                                index = -1;
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        nodeName = xmlReader.Name;
                        if (nodeName == StringTable.DecodeString(2109654961) && index != -1 && buf != null)
                        {
                            writer.WriteBlock(index, buf);
                        }
                        break;
                    case XmlNodeType.Text:
                        // Every text node replaces buf, and malformed base64 throws
                        // FormatException, which is reported and rethrown below.
                        buf = System.Convert.FromBase64String(xmlReader.Value);
                        break;
                    case XmlNodeType.Attribute:
                        break;
                }
            }
        }
        catch (System.Exception e)
        {
            if (errorSink != null)
            {
                errorSink.PopTag(e.Message);
            }

            throw;
        }
    }

    /// <summary>
    /// Add close element event
    /// </summary>
    /// <param name="xmlReader">xml reader</param>
    private void CloseElement(XmlTextReader xmlReader)
    {
        string namespaceTest = xmlReader.Name;
        if (namespaceTest == StringTable.DecodeString(2109716872))
        {
            // The container's close calls Apply instead of ReadXmlOptions.
            visitor.Apply();
            return;
        }
        visitor.ReadXmlOptions(xmlReader);
    }

    /// <summary>
    /// Add open element event
    /// </summary>
    /// <param name="xmlReader">xml reader</param>
    private void OpenElement(XmlTextReader xmlReader)
    {
        string sname = xmlReader.Name;
        if (sname == StringTable.DecodeString(2109716872))
        {
            // The container's open calls Reset instead of ReadXml.
            visitor.Reset();
        }
        else
            visitor.ReadXml(xmlReader);

        // An empty element produces no EndElement node, so the close is raised directly to keep
        // opens and closes paired.
        if (xmlReader.IsEmptyElement)
        {
            CloseElement(xmlReader);
        }
        else
        {
            if (sname == StringTable.DecodeString(2109503910))
            {
                // Content of this element is skipped in the node walk up to its own end tag, which
                // the loop then passes; it is handled by ParseEmbeddedData instead.
                int depth = xmlReader.Depth;
                // Depth is the element's own depth, so a nested element of the same name cannot
                // end the skip early.
                while (xmlReader.Read() && !(xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Depth == depth))
                {
                }
            }
        }
    }
}
