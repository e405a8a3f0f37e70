/*
 * Loads XML from one seekable stream in two passes. ReadSettings first collects base64 blocks
 * keyed by an integer attribute and writes them to the content handler when it also implements
 * IBinaryWriter2. The stream is then rewound, and Parse forwards start, end, whitespace and text
 * events to the content handler, skipping the block section. A failure in either pass sends its
 * message to the error handler, if one is set, and is rethrown.
 */
using System;
using System.IO;

internal sealed class McXSafeAutomationMarshalByRefObject
{
    private IXmlLoader2 contentHandler;
    private ITextSink errorHandler;
    /// <summary>
    /// Read only in the constructor, so changing it later leaves existing instances with the
    /// handler they already have.
    /// </summary>
    private static ITextSink defaultErrorHandler;

    public McXSafeAutomationMarshalByRefObject()
    {
        if (GetDefaultErrorHandler() != null)
        {
            SetErrorHandler(GetDefaultErrorHandler());
        }
    }

    internal static ITextSink GetDefaultErrorHandler()
    {
        return defaultErrorHandler;
    }

    internal static void SetDefaultErrorHandler(ITextSink value)
    {
        defaultErrorHandler = value;
    }

    public void SetErrorHandler(ITextSink value)
    {
        errorHandler = value;
    }

    public void SetContentHandler(IXmlLoader2 value)
    {
        contentHandler = value;
    }

    /// <summary>
    /// Needs a seekable stream: Position is saved before the first pass and restored for the
    /// second, so both passes start at the same offset rather than at zero. A null XmlResolver
    /// keeps either reader from fetching external entities or DTDs.
    /// </summary>
    public void Parse(Stream stream)
    {
        var pos = stream.Position;
        var settingsReader = new System.Xml.XmlTextReader(stream);
        settingsReader.XmlResolver = null;
        ReadSettings(settingsReader);
        stream.Position = pos;
        var contentReader = new System.Xml.XmlTextReader(stream);
        contentReader.XmlResolver = null;
        Parse(contentReader);
    }

    public void Parse(System.Xml.XmlTextReader reader)
    {
        var state = System.Xml.XmlNodeType.None;
        try
        {
            while (reader.Read())
            {
                state = reader.NodeType;

                switch (state)
                {
                    case System.Xml.XmlNodeType.Element:
                        ReadElement(reader);
                        break;
                    case System.Xml.XmlNodeType.EndElement:
                        EndElement(reader);
                        break;
                    case System.Xml.XmlNodeType.Whitespace:
                        contentHandler.AppendText(reader.Value);
                        break;
                    case System.Xml.XmlNodeType.Text:
                        contentHandler.AppendText(reader.Value);
                        if (reader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            ReadElement(reader);
                        }
                        else if (reader.NodeType == System.Xml.XmlNodeType.EndElement)
                        {
                            EndElement(reader);
                        }

                        break;
                }
            }
        }
        catch (Exception ex)
        {
            if (errorHandler != null)
            {
                errorHandler.WriteFooter(ex.Message);
            }

            throw;
        }
    }

    /// <summary>
    /// Only a handler that also implements IBinaryWriter2 receives blocks; with any other handler,
    /// or none, this pass reads nothing.
    /// </summary>
    internal void ReadSettings(System.Xml.XmlReader xmlReader)
    {
        IBinaryWriter2 uod = contentHandler as IBinaryWriter2;
        if (uod == null)
        {
            return;
        }

        try
        {
            byte[] T;
            int ObX;
            T = null;
            // T holds the decoded text of the current entry, and ObX holds its key, which is -1
            // when the key is missing or invalid.
            ObX = -1;
            while (xmlReader.Read())
            {
                string name;
                switch (xmlReader.NodeType)
                {
                    case System.Xml.XmlNodeType.Element:
                        name = xmlReader.Name;
                        if (name == ResourceStrings2.GetString(-922771641))
                        {
                            // Inside the marker element (resource -922771641), the reader moves to
                            // the block section (resource -923386301), either as its first child
                            // or as a later sibling, and is swapped for a reader over that
                            // subtree. Without that section the pass stops.
                            if (xmlReader.Read())
                            {
                                if (!(xmlReader.NodeType == System.Xml.XmlNodeType.Element
                                        && xmlReader.Name == ResourceStrings2.GetString(-923386301))
                                    && !xmlReader.ReadToNextSibling(ResourceStrings2.GetString(-923386301)))
                                {
                                    return;
                                }

                                xmlReader = xmlReader.ReadSubtree();
                            }
                        }
                        else if (name == ResourceStrings2.GetString(-923304311))
                        {
                            // A new entry clears T, so an entry with no text writes nothing. A
                            // missing or non-integer key sets ObX to -1, and that entry is skipped
                            // at its end tag.
                            if (xmlReader.MoveToAttribute(ResourceStrings2.GetString(-923390562)) &&
                                int.TryParse(xmlReader.Value, out ObX))
                            {
                                T = null;
                            }
                            else
                            {
                                ObX = -1;
                            }
                        }

                        break;
                    case System.Xml.XmlNodeType.EndElement:
                        name = xmlReader.Name;
                        // A block is written at the entry's end tag only when both a key and data
                        // are present. Example: key 4 with the text AAEC writes the bytes 0, 1, 2
                        // under key 4.
                        if (name == ResourceStrings2.GetString(-923304311) && ObX != -1 && T != null)
                        {
                            uod.WriteBlock(ObX, T);
                        }

                        break;
                    case System.Xml.XmlNodeType.Text:
                        // Malformed base64 throws here and is reported by the catch below.
                        T = Convert.FromBase64String(xmlReader.Value);
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            if (errorHandler != null)
            {
                errorHandler.WriteFooter(ex.Message);
            }

            throw;
        }
    }

    /// <summary>
    /// The marker element's end tag resets the handler; any other end tag is passed on with the
    /// reader still at that node.
    /// </summary>
    private void EndElement(System.Xml.XmlTextReader reader)
    {
        if (reader.Name == ResourceStrings2.GetString(-922771641))
        {
            contentHandler.Reset();
            return;
        }

        contentHandler.ParseElement(reader);
    }

    private void ReadElement(System.Xml.XmlTextReader reader)
    {
        string name = reader.Name;
        // The marker element initializes the handler; any other element, the block section
        // included, goes to ReadSection before the checks below.
        if (name == ResourceStrings2.GetString(-922771641))
        {
            contentHandler.Initialize();
        }
        else
        {
            contentHandler.ReadSection(reader);
        }

        // Empty elements produce no EndElement node, so the end is raised here; a matching section
        // is read up to its own end tag, which the loop then passes, as ReadSettings has already
        // consumed it.
        if (reader.IsEmptyElement)
        {
            EndElement(reader);
        }
        else if (name == ResourceStrings2.GetString(-923386301))
        {
            // Matching the start tag's depth keeps a nested element of the same name from ending
            // the skip early.
            int depth = reader.Depth;
            while (reader.Read() && !(reader.NodeType == System.Xml.XmlNodeType.EndElement && reader.Depth == depth))
            {
            }
        }
    }
}
