/*
 * Reads an XML stream twice and reports what it finds to the handler. The first pass runs only
 * when the handler is also an act: it decodes base64 text inside image elements that have a
 * numeric rdf:index and passes each index with its bytes. The stream is then rewound, and the
 * second pass forwards element starts, ends, text and whitespace. In either pass, an exception's
 * message is logged when a logger is set, and the exception is then rethrown.
 */
using System;
using System.IO;
using System.Xml;

internal sealed class XmlSettingsLoader
{
    /// <summary>
    /// Receives every callback and must be set before LoadFromStream; when it is also an act, the
    /// first pass uses it for image data.
    /// </summary>
    private aja handler;

    private ezf logger;
    /// <summary>
    /// Static and shared; a loader copies it only in its constructor, so later changes reach only
    /// loaders created afterwards.
    /// </summary>
    private static ezf defaultLogger;

    public XmlSettingsLoader()
    {
        if (GetDefaultLogger() != null)
        {
            SetLogger(GetDefaultLogger());
        }
    }

    internal static ezf GetDefaultLogger()
    {
        return defaultLogger;
    }

    internal static void SetDefaultLogger(ezf value)
    {
        defaultLogger = value;
    }

    public void SetLogger(ezf value)
    {
        logger = value;
    }

    public void SetHandler(aja value)
    {
        handler = value;
    }

    public void LoadFromStream(Stream stream)
    {
        // The stream must be seekable; restoring the saved position, rather than zero, makes the
        // second pass start where the first one started.
        long position = stream.Position;
        ReadBinaryElements(new XmlTextReader(stream) { XmlResolver = null });
        stream.Position = position;
        ReadNodes(new XmlTextReader(stream) { XmlResolver = null });
    }

    public void ReadNodes(XmlTextReader reader)
    {
        XmlNodeType nodeType = XmlNodeType.None;
        try
        {
            while (reader.Read())
            {
                nodeType = reader.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        OnStartElement(reader);
                        break;
                    case XmlNodeType.Text:
                        handler.__n372beecfda578d880fd1df15(reader.Value);
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            OnStartElement(reader);
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            OnEndElement(reader);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        OnEndElement(reader);
                        break;
                    // Whitespace shares the text callback; CDATA, comments and other node types
                    // reach no callback.
                    case XmlNodeType.Whitespace:
                        handler.__n372beecfda578d880fd1df15(reader.Value);
                        break;
                }
            }
        }
        catch (Exception e)
        {
            if (logger != null)
            {
                logger.__n3f05cde3bb05665296b9acff(e.Message);
            }
            throw;
        }
    }

    internal void ReadBinaryElements(XmlReader reader)
    {
        byte[] data = default(byte[]);
        int index = default(int);
        // Without an act handler there is nowhere to send images, so this pass ends at once.
        act binaryHandler = handler as act;
        if (binaryHandler == null)
        {
            return;
        }
        try
        {
            data = null;
            index = -1;
            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string elementName = reader.Name;
                        if (elementName == "rdf:RDF")
                        {
                            if (reader.Read())
                            {
                                if (!(reader.NodeType == XmlNodeType.Element && reader.Name == "rdf:Description")
                                    && !reader.ReadToNextSibling("rdf:Description"))
                                {
                                    return;
                                }

                                // From here only the first rdf:Description under rdf:RDF is read:
                                // its subtree reader replaces the outer one, so the pass ends with
                                // that element.
                                reader = reader.ReadSubtree();
                            }
                        }
                        else if (elementName == "image")
                        {
                            // A numeric rdf:index starts a new image and clears older data. A
                            // missing or non-numeric index sets the -1 sentinel, so that image is
                            // skipped, as is one whose index is literally -1.
                            if (reader.MoveToAttribute("rdf:index") && int.TryParse(reader.Value, out index))
                            {
                                data = null;
                            }
                            else
                            {
                                index = -1;
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        string endElementName = reader.Name;
                        // An empty image element yields no end node from the reader, so it is
                        // never delivered.
                        if (endElementName == "image" && index != -1 && data != null)
                        {
                            binaryHandler.__n7a18e3ff94099f869f4ef613(index, data);
                        }
                        break;
                    case XmlNodeType.Text:
                        // Each text node replaces data, so the last text before the end tag wins;
                        // four base64 characters give three bytes, and malformed text throws
                        // FormatException.
                        data = Convert.FromBase64String(reader.Value);
                        break;
                }
            }
            while (reader.Read());
        }
        catch (Exception e)
        {
            if (logger != null)
            {
                logger.__n3f05cde3bb05665296b9acff(e.Message);
            }
            throw;
        }
    }

    private void OnEndElement(XmlTextReader reader)
    {
        if (reader.Name == "rdf:RDF")
        {
            handler.__n1bc46d539e3eebe1ebb56fe3();
        }
        else
        {
            handler.__n908af99184fb05d26b1be90d(reader);
        }
    }

    private void OnStartElement(XmlTextReader reader)
    {
        string name = reader.Name;
        if (name == "rdf:RDF")
        {
            handler.__n1fc46cec56ba1db3825a8096();
        }
        else
        {
            handler.__n15d3077db8a3a4360432c30e(reader);
        }

        if (reader.IsEmptyElement)
        {
            OnEndElement(reader);
            return;
        }
        if (name == "rdf:Description")
        {
            // Reading stops on the element's own end tag, which the loop then passes, so no end
            // callback is raised for rdf:Description.
            int depth = reader.Depth;
            // Descendants of rdf:Description get no callbacks in this pass; nested end tags sit
            // deeper, so they do not end the loop.
            while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
            {
            }
        }
    }
}
