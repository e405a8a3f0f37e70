/*
 * Recognizes SVG input for the loader framework and creates SvgLoader instances. CanLoad logs a
 * message and then scans the stream as XML. It reports a match when an element has the expected
 * qualified name, or the expected local name under a namespace that starts with or contains the
 * expected text. Parse errors are logged and count as no match, and the stream is rewound before
 * and after the scan.
 */
using System;
using System.Xml;
using SelneNo;

internal sealed class SvgLoaderDescriptor : IImageLoaderDescriptor, IImageDescriptor
{
    /// <summary>
    /// DTD processing is allowed, but XmlResolver is null, so external resources are not resolved.
    /// </summary>
    private static readonly XmlReaderSettings ReaderSettings = new XmlReaderSettings
    {
        ProhibitDtd = false,
        XmlResolver = null
    };

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Svg; }
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        TraceHub.TraceInfo(StringDecoder.DecodeString(312908633), LogLevel.Info);
        return IsSvg(stream);
    }

    public IImageLoader CreateInstance()
    {
        return new SvgLoader();
    }

    private static bool IsSvg(StreamContainer stream)
    {
        XmlReader reader = null;
        stream.SeekBegin();
        bool result = false;
        try
        {
            reader = XmlReader.Create(stream.Stream, ReaderSettings);
            // Elements that do not match leave the scan running, so a matching element after other
            // elements is still found.
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (reader.Name.Equals(StringDecoder.DecodeString(312507625), StringComparison.OrdinalIgnoreCase))
                {
                    result = true;
                    break;
                }

                if (reader.LocalName.Equals(StringDecoder.DecodeString(312507625), StringComparison.OrdinalIgnoreCase))
                {
                    string namespaceUri = reader.NamespaceURI.ToLower().Trim();
                    result = namespaceUri.StartsWith(StringDecoder.DecodeString(312507727)) || namespaceUri.Contains(StringDecoder.DecodeString(312507625));
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            TraceHub.TraceInfo(ex.Message, LogLevel.Error);
        }
        finally
        {
            stream.SeekBegin();
        }

        return result;
    }
}
