/// <summary>
/// Tells the image loading code whether a stream holds SVG and creates an SvgImageLoader for it.
/// CanLoad logs and then sniffs the stream with a shared XmlReader configuration. The sniffer looks
/// for the first element whose name or local name matches a fixed root name, and it leaves the
/// stream rewound either way.
/// </summary>
internal sealed class SvgLoaderDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    public SvgLoaderDescriptor()
    {
    }

    /// <summary>
    /// DTDs may be read, and with XmlResolver set to null no external resources are fetched while
    /// sniffing.
    /// </summary>
    private static readonly System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings()
    {
        ProhibitDtd = false, XmlResolver = null
    };
    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Svg;
        }
    }

    public bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        Log2.btzy(StringTable.GetString(1522794401), (LogLevel)2);
        return IsSvg(stream);
    }

    public SelneNo.IImageLoader CreateInstance()
    {
        return new SvgImageLoader();
    }

    private static bool IsSvg(SelneNo.StreamContainer stream)
    {
        stream.SeekBegin();
        bool result = false;
        try
        {
            System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream.Stream, readerSettings);
            // Non-matching elements are skipped, so a stream with no match is read to the end
            // before returning false.
            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    // A match on the full name is enough. An element that matches only by local
                    // name is accepted when its lowercased, trimmed namespace starts with one
                    // fixed string or contains the root name.
                    if (reader.Name.Equals(StringTable.GetString(1522868230), System.StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                        break;
                    }
                    else
                    {
                        if (reader.LocalName.Equals(StringTable.GetString(1522868230), System.StringComparison.OrdinalIgnoreCase))
                        {
                            string namespaceUri = reader.NamespaceURI.ToLower().Trim();
                            result = namespaceUri.StartsWith(StringTable.GetString(1522868664)) || namespaceUri.Contains(StringTable.GetString(1522868230));
                            break;
                        }
                    }
                }
            }
        }
        catch (System.Exception exception)
        {
            // Malformed or unreadable XML is logged and treated as not SVG.
            Log2.btzy(exception.Message, (LogLevel)5);
        }
        finally
        {
            // Rewinding in finally lets the chosen loader read from the start whatever happened.
            stream.SeekBegin();
        }

        return result;
    }
}
