/*
 * Parses an XMP packet held by the base class into an XmpPacketWrapper, reading the optional
 * header, trailer and meta element and the required RDF root from one XML document. Header and
 * trailer failures are swallowed and leave those parts null. Any other failure surfaces as an
 * XmpException in strict mode, or otherwise ends in a null result.
 */
using System;
using System.IO;
using SelneNo.CoreExceptions;
using SelneNo.Xmp;

internal sealed class XmpPacketReader2 : XmpPacketBase
{
    private IXmpMetaParser xmpMetaParser;
    private IXmpHeaderFactory headerParser;
    private IXmpTrailer trailerParser;
    private IXmpRdfParser rdfParser;
    private bool init;

    public XmpPacketReader2(Stream stream, bool strict = true) : base(stream, strict)
    {
    }

    public XmpPacketReader2(byte[] data, bool strict = true) : base(data, strict)
    {
    }

    public XmpPacketReader2(string xml, bool strict = true) : base(xml, strict)
    {
    }

    /// <summary>
    /// Creates the four part readers once per instance, on the first parse; the flag turns later
    /// calls into no-ops.
    /// </summary>
    private void Init()
    {
        if (this.init)
        {
            return;
        }

        this.xmpMetaParser = new XmpPacketReader();
        this.headerParser = new XmpHeaderReader();
        this.trailerParser = new XmpTrailerReader();
        this.rdfParser = new XmpMetadataReader();

        this.init = true;
    }

    protected override XmpPacketWrapper ParsePacket()
    {
        this.Init();
        try
        {
            // create a document for parsing
            var document = this.GetXmlDocument();
            XmpHeaderPi header = null;
            // If provided, parse the packet header
            try
            {
                header = this.headerParser.Create(document, this.IsAllowed());
            }
            catch (Exception)
            {
            }

            XmpTrailerPi trailer = null;
            // If provided, parse the packet trailer
            try
            {
                trailer = this.trailerParser.ParseTrailer(document);
            }
            catch (Exception)
            {
            }

            XmpMeta xmpMeta = null;

            // Parse the optional XMP meta
            if (this.xmpMetaParser.HasXmp(document))
            {
                xmpMeta = this.xmpMetaParser.ReadXmp(document);
            }

            // Parse the mandatory rdf root element
            var rdfRoot = this.rdfParser.ParseRdf(document);

            // A missing RDF root is an error, and its message appends the raw packet bytes decoded
            // as UTF-8.
            if (rdfRoot == null)
            {
                throw new XmpException(StringTable.GetString(1522534113) + System.Text.Encoding.UTF8.GetString(this.GetRawData()));
            }

            return new XmpPacketWrapper(header, xmpMeta, rdfRoot, trailer, document, this.GetRawData());
        }
        catch (Exception exception)
        {
            // In strict mode an XmpException propagates unchanged, and any other exception is
            // replaced by a new XmpException with a fixed message. Outside strict mode every
            // failure, including a missing RDF root, ends in a null return.
            if (this.strictMode)
            {
                if (exception is XmpException)
                {
                    throw;
                }
                else
                {
                    throw new XmpException(StringTable.GetString(1522534078));
                }
            }
        }

        return null;
    }
}
