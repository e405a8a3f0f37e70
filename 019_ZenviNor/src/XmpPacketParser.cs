/*
 * Builds a ReportDocument from the packet string in text by reading it once, forward only, with an
 * XmlReader. CreateModel walks every node. A matching processing instruction at node 1 becomes the
 * header through ParseHeader, and a later one becomes the footer through ParseFooter. One matching
 * element name yields metadata through ParseMetadata, and another yields the required rdf body
 * through ParseRdf. Each helper reads the reader's current node or its attributes, so it must be
 * called while the reader is positioned on that node. Every failure raises XmpException with the
 * packet text appended to the message.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Xml.Schema;
using ZenviNor.CadExceptions;


internal sealed class XmpPacketParser : XmpPacket
{
    /// <summary>
    /// CreateModel assigns this field, and the helpers receive the same reader as a parameter.
    /// </summary>
    private XmlReader reader;

    protected override ReportDocument CreateModel()
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        // Processing instructions must be kept because the header and the footer are read from
        // them.
        settings.IgnoreProcessingInstructions = false;
        // Whitespace nodes are skipped, so leading whitespace does not push the first instruction
        // past node 1.
        settings.IgnoreWhitespace = true;
        settings.IgnoreComments = true;
        // DTDs are rejected, and with no resolver set no external entities or schemas are fetched.
        settings.ProhibitDtd = true;
        settings.XmlResolver = null;
        reader = XmlReader.Create(new StringReader(text), settings);

        NameKey header = null;
        BooleanFlag2 footer = null;
        StringTag metadata = null;
        ConfigSettings rdf = null;

        bool insideElement = false;
        // Counts every node that is read, so the header instruction can be told apart from later
        // ones.
        int nodeCount = 0;

        while (reader.Read())
        {
            nodeCount++;

            string name = reader.Name;
            switch (reader.NodeType)
            {
                // Any XML declaration in the packet is rejected.
                case XmlNodeType.XmlDeclaration:
                    throw new XmpException(ResourceStrings2.GetString(-923407863) + text);

                case XmlNodeType.ProcessingInstruction:
                    if (name.Equals(ResourceStrings2.GetString(-923407418), StringComparison.OrdinalIgnoreCase))
                    {
                        // A header is taken only from node 1, and a null result there throws.
                        if (nodeCount == 1)
                        {
                            header = ParseHeader(reader);
                            if (header == null)
                            {
                                throw new XmpException(ResourceStrings2.GetString(-923407416) + text);
                            }
                        }

                        // For example, a matching instruction at node 1 becomes the header and one
                        // at node 5 becomes the footer. Another one at node 8 then throws. If
                        // ParseFooter returns null, footer stays null and a later instruction is
                        // tried again.
                        if (nodeCount != 1 && footer == null)
                        {
                            footer = ParseFooter(reader);
                        }
                        else if (nodeCount != 1)
                        {
                            throw new XmpException(ResourceStrings2.GetString(-923407434) + text);
                        }
                    }
                    break;

                case XmlNodeType.Element:
                    if (reader.Name.Equals(ResourceStrings2.GetString(-923407511), StringComparison.OrdinalIgnoreCase))
                    {
                        // A later matching element replaces the earlier metadata without any
                        // duplicate check.
                        metadata = ParseMetadata(reader);
                    }

                    if (reader.Name.Equals(ResourceStrings2.GetString(-923408013), StringComparison.OrdinalIgnoreCase))
                    {
                        // A second rdf element throws, so only one body is accepted.
                        if (rdf != null)
                        {
                            throw new XmpException(string.Format(ResourceStrings2.GetString(-923407495), text));
                        }

                        rdf = ParseRdf(reader);
                    }

                    if (!insideElement)
                    {
                        insideElement = true;
                    }

                    if (reader.HasAttributes)
                    {
                        for (int index = 0; index < reader.AttributeCount; index++)
                        {
                            reader.MoveToAttribute(index);
                        }
                    }
                    break;

                case XmlNodeType.EndElement:
                    insideElement = false;
                    break;
            }
        }

        // Only rdf is required, while header, metadata and footer may be null in the result.
        if (rdf == null)
        {
            throw new XmpException(string.Format(ResourceStrings2.GetString(-923407634), text));
        }

        ReportDocument document = new ReportDocument();
        document.SetHeader(header);
        document.SetBodyFormat(metadata);
        document.SetFooter(footer);
        document.SetBody(rdf);
        return document;
    }

    private NameKey ParseHeader(XmlReader reader)
    {
        string begin;
        // The begin value is checked only when isEnabled is false. After that an id value is
        // required, and its absence throws.
        if (Store.TryParseInstruction(reader.Value, ResourceStrings2.GetString(-923441901), out begin))
        {
            if (ResourceStrings2.GetString(-923407556) != begin && !isEnabled)
            {
                throw new XmpException(string.Format(ResourceStrings2.GetString(-923407613), text));
            }

            string id;
            if (Store.TryParseInstruction(reader.Value, ResourceStrings2.GetString(-923391418), out id))
            {
                return new NameKey(id);
            }
            else
            {
                throw new XmpException(string.Format(ResourceStrings2.GetString(-923407154), text));
            }
        }
        else
        {
            // Returning null makes CreateModel throw, because this is only called for node 1.
            return null;
        }
    }

    private BooleanFlag2 ParseFooter(XmlReader reader)
    {
        string end;
        if (Store.TryParseInstruction(reader.Value, ResourceStrings2.GetString(-923331336), out end))
        {
            // The value is lowercased, so a match against the two resource strings ignores case.
            // One maps to false and the other to true, and any other value throws.
            string mode = end.ToLower();
            bool flag;
            if (mode == ResourceStrings2.GetString(-923392297))
            {
                flag = false;
            }
            else if (mode == ResourceStrings2.GetString(-923454901))
            {
                flag = true;
            }
            else
            {
                throw new XmpException(string.Format(ResourceStrings2.GetString(-923407173), text));
            }

            return new BooleanFlag2(flag);
        }

        // If the end value is absent there is no footer, and no error is raised.
        return null;
    }

    private StringTag ParseMetadata(XmlReader reader)
    {
        StringTag metadata = new StringTag();
        if (reader.HasAttributes)
        {
            for (int index = 0; index < reader.AttributeCount; index++)
            {
                reader.MoveToAttribute(index);

                string name = reader.Name;
                // On an attribute node, ReadContentAsString returns that attribute's value.
                string value = reader.ReadContentAsString();
                // One specific attribute name sets the tag's main value, and every other attribute
                // is stored under its name.
                if (name == ResourceStrings2.GetString(-923407243))
                {
                    metadata.SetValue(value);
                }
                else
                {
                    metadata.SetValue(name, value);
                }
            }
        }

        return metadata;
    }

    private ConfigSettings ParseRdf(XmlReader reader)
    {
        // The element's namespace is checked before any attribute is read.
        if (reader.NamespaceURI != ResourceStrings2.GetString(-923408059))
        {
            throw new XmpException(ResourceStrings2.GetString(-923407289) + text);
        }

        ConfigSettings rdf = new ConfigSettings();
        if (reader.HasAttributes)
        {
            for (int index = 0; index < reader.AttributeCount; index++)
            {
                reader.MoveToAttribute(index);

                string name = reader.Name;
                string value = reader.ReadContentAsString();
                // Each attribute is stored under its qualified name, and namespace declarations
                // count as attributes here.
                rdf.SetValue(name, value);
            }
        }

        return rdf;
    }
}
