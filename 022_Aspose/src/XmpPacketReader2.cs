/*
 * Parses an XMP packet string in one forward pass of an XmlReader. The result is a wrapper holding
 * the header and trailer processing instructions, the x:xmpmeta attributes and the rdf:RDF root
 * attributes. CreatePacket walks the nodes and hands each recognised node to a helper that reads
 * its attributes. An XML declaration, a malformed header, a second trailer, a second RDF root, a
 * wrong RDF namespace or a missing RDF root throws XmpException with the packet text appended.
 */
using Aspose.PSD.Xmp;
using System;
using System.IO;
using System.Xml;

internal sealed class XmpPacketReader2 : XmpPacketBase
{
    private XmlReader xmlReader;

    public XmpPacketReader2(byte[] data) : base(data)
    {
    }

    public XmpPacketReader2(string data) : base(data)
    {
    }

    protected override XmpPacketWrapper CreatePacket()
    {
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        // Processing instructions are kept because the xpacket header and trailer are processing
        // instructions. Comments and whitespace are skipped so they cannot become the first node
        // counted below.
        readerSettings.IgnoreProcessingInstructions = false;
        readerSettings.IgnoreWhitespace = true;
        readerSettings.IgnoreComments = true;
        XmpRdfRoot rdfRoot = null;
        xmlReader = XmlReader.Create(new StringReader(packetText), readerSettings);
        XmpHeaderPi headerPi = null;
        XmpTrailerPi trailerPi = null;
        XmpMeta meta = null;
        // The header is recognised only when an xpacket instruction is the very first node read.
        int enumeratedNodesCount = 0;
        while (xmlReader.Read())
        {
            enumeratedNodesCount++;
            string name = xmlReader.Name;
            switch (xmlReader.NodeType)
            {
                case XmlNodeType.XmlDeclaration:
                    // An XML declaration anywhere in the packet throws.
                    throw new Aspose.PSD.CoreExceptions.XmpException("XmpSdk doesn't expect XML declaration" + packetText);
                case XmlNodeType.ProcessingInstruction:
                    if (name.Equals("xpacket", StringComparison.OrdinalIgnoreCase))
                    {
                        if (enumeratedNodesCount == 1)
                        {
                            headerPi = GetHeaderPi(xmlReader);
                            if (headerPi == null)
                            {
                                throw new Aspose.PSD.CoreExceptions.XmpException("Header processed instruction is not formed correctly" + packetText);
                            }
                        }
                        else if (trailerPi == null)
                        {
                            // read end attribute.
                            trailerPi = GetTrailerPi(xmlReader);
                        }
                        else
                        {
                            throw new Aspose.PSD.CoreExceptions.XmpException("Packet trailer is already extracted" + packetText);
                        }
                    }
                    break;
                case XmlNodeType.Element:
                    // Names are compared as prefix plus local name, ignoring case, so these
                    // elements are found only under the x and rdf prefixes.
                    if (xmlReader.Name.Equals("x:xmpmeta", StringComparison.OrdinalIgnoreCase))
                    {
                        meta = GetXmpMeta(xmlReader);
                    }

                    if (xmlReader.Name.Equals("rdf:RDF", StringComparison.OrdinalIgnoreCase))
                    {
                        if (rdfRoot != null)
                        {
                            throw new Aspose.PSD.CoreExceptions.XmpException(string.Format("More than one RDF root element exists at: {0}", packetText));
                        }

                        rdfRoot = GetXmpRdfRoot(xmlReader);
                    }

                    if (xmlReader.HasAttributes)
                    {
                        for (int i = 0; i < xmlReader.AttributeCount; i++)
                        {
                            xmlReader.MoveToAttribute(i);
                        }
                    }

                    break;
                case XmlNodeType.EndElement:
                    break;
            }
        }

        // Header, trailer and meta may each be null in the result, but the RDF root is required.
        if (rdfRoot == null)
        {
            throw new Aspose.PSD.CoreExceptions.XmpException(string.Format("RDF root not found in {0}", packetText));
        }

        XmpPacketWrapper wrapper = new XmpPacketWrapper();
        wrapper.SetHeaderPi(headerPi);
        wrapper.Meta = meta;
        wrapper.SetTrailerPi(trailerPi);
        wrapper.SetRdfRoot(rdfRoot);
        return wrapper;
    }

    private XmpHeaderPi GetHeaderPi(XmlReader xmlReader)
    {
        // A header without a begin attribute returns null, which CreatePacket turns into an
        // exception.
        if (XmlAttributeParser.GetDataValueFromString(xmlReader.Value, "begin", out var begin))
        {
            // The begin value must be the byte order mark U+FEFF unless padding is set.
            if (!(padding) && "\uFEFF" != begin)
            {
                throw new Aspose.PSD.CoreExceptions.XmpException(string.Format("Header processing instruction is not classically over as not containing UTF8 BOM mark {0}", packetText));
            }

            // Once begin is present, an id attribute is also required.
            if (XmlAttributeParser.GetDataValueFromString(xmlReader.Value, "id", out var id))
            {
                XmpHeaderPi headerPi = new XmpHeaderPi(id);
                return headerPi;
            }

            throw new Aspose.PSD.CoreExceptions.XmpException(string.Format("Header processing instruction doesn't contain id attribute within {0}", packetText));
        }

        return null;
    }

    private XmpTrailerPi GetTrailerPi(XmlReader xmlReader)
    {
        if (XmlAttributeParser.GetDataValueFromString(xmlReader.Value, "end", out var end))
        {
            var readWrite = true;
            // The value is lower-cased, so R and W are accepted as well; r makes the packet
            // read-only and w makes it read-write.
            switch (end.ToLower())
            {
                // read only.
                case "r":
                    readWrite = false;
                    break;
                // read-write.
                case "w":
                    readWrite = true;
                    break;
                default:
                    throw new Aspose.PSD.CoreExceptions.XmpException(string.Format("Invalid end attribute of trailer XMP processing insctruction: {0}",
                        packetText));
            }

            return new XmpTrailerPi(readWrite);
        }

        // A trailer with no end attribute gives null rather than an exception.
        return null;
    }

    private XmpMeta GetXmpMeta(XmlReader xmlReader)
    {
        var xmpMeta = new XmpMeta();
        if (xmlReader.HasAttributes)
        {
            for (int i = 0; i < xmlReader.AttributeCount; i++)
            {
                xmlReader.MoveToAttribute(i);
                var attributeName = xmlReader.Name;
                // Each attribute's value is read while the reader is on that attribute, moving
                // through all attributes in order.
                var attributeValue = xmlReader.ReadContentAsString();
                // This is an exact, case-sensitive match, unlike the element name checks in
                // CreatePacket.
                if (attributeName == "x:xmptk")
                {
                    xmpMeta.AdobeXmpToolkit = attributeValue;
                }
                else
                {
                    xmpMeta.AddAttribute(attributeName, attributeValue);
                }
            }
        }

        return xmpMeta;
    }

    private XmpRdfRoot GetXmpRdfRoot(XmlReader xmlReader)
    {
        // The namespace URI must equal the RDF syntax namespace exactly, so an rdf prefix bound to
        // any other namespace throws.
        if (xmlReader.NamespaceURI != "http://www.w3.org/1999/02/22-rdf-syntax-ns#")
        {
            throw new Aspose.PSD.CoreExceptions.XmpException("Root RDF element is not in proper namespace at " + packetText);
        }

        var rdfRoot = new XmpRdfRoot();
        if (xmlReader.HasAttributes)
        {
            for (int i = 0; i < xmlReader.AttributeCount; i++)
            {
                xmlReader.MoveToAttribute(i);
                var attributeName = xmlReader.Name;
                var attributeValue = xmlReader.ReadContentAsString();
                // Every attribute the reader reports, including namespace declarations, is copied
                // under its qualified name.
                rdfRoot.AddAttribute(attributeName, attributeValue);
            }
        }

        return rdfRoot;
    }
}
