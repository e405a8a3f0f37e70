/*
 * Base for an XMP packet that keeps its XML text and three flags for header, padding and
 * read-only, which start as true, false and false. The byte constructor only decodes the bytes as
 * UTF-8. The string constructor cleans the text, repairs a doubled "?>" if the text fails to
 * parse, and throws an XmpException if it still fails. Building the wrapper is left to subclasses.
 */
using System.Globalization;
using System.Xml;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Standards.Xmp;

internal abstract class XmpPacketBase : ProviderBase
{
    protected readonly string xmlContent;
    private bool _headerIncluded;
    private bool _paddingIncluded;
    private bool _readOnly;

    protected abstract XmpPacketWrapper CreatePacketWrapper();

    private readonly System.Text.Encoding _e = System.Text.Encoding.UTF8;

    protected XmpPacketBase(byte[] bytes)
    {
        this.SetHeaderIncluded(true);
        this.SetPaddingIncluded(false);
        this.SetReadOnly(false);
        if (bytes == null)
        {
            throw new System.ArgumentNullException(nameof(bytes));
        }

        // Empty input is rejected with an out-of-range exception, and the bytes are not parsed as
        // XML here.
        if (bytes.Length == 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(bytes));
        }

        this.xmlContent = this._e.GetString(bytes);
    }

    protected XmpPacketBase(string xml)
    {
        this.SetHeaderIncluded(true);
        this.SetPaddingIncluded(false);
        this.SetReadOnly(false);
        Guard.ThrowIfNullOrEmpty(xml, nameof(xml));
        this.xmlContent = XmlText2.SanitizeXmlText(xml);
        if (!this.IsValidXml(this.xmlContent))
        {
            // For example, "<?xpacket end='w'?>?>" becomes "<?xpacket end='w'?>". This is applied
            // only after the first parse fails, and the result is parsed again below.
            this.xmlContent = this.xmlContent.Replace("?>?>", "?>");
        }

        try
        {
            // A null resolver keeps the parser from loading external entities or DTDs while it
            // checks the text.
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(this.xmlContent);
        }
        catch (XmlException)
        {
            var exception = new XmpException(string.Format(CultureInfo.InvariantCulture, "Invalid requested xml: {0}", this.xmlContent));
            GalnoRas.Metadata.Logging.Logging.LogError("XmlException: ", exception);

            throw exception;
        }
    }

    private bool IsValidXml(string xml)
    {
        try
        {
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(xml);
        }
        catch (XmlException ex)
        {
            GalnoRas.Metadata.Logging.Logging.LogError("XmlException: ", ex);

            return false;
        }

        return true;
    }

    public string GetXmlContent()
    {
        return this.xmlContent;
    }

    public bool IsHeaderIncluded()
    {
        return this._headerIncluded;
    }

    public void SetHeaderIncluded(bool value)
    {
        this._headerIncluded = value;
    }

    public bool IsPaddingIncluded()
    {
        return this._paddingIncluded;
    }

    public void SetPaddingIncluded(bool value)
    {
        this._paddingIncluded = value;
    }

    public bool IsReadOnly()
    {
        return this._readOnly;
    }

    public void SetReadOnly(bool value)
    {
        this._readOnly = value;
    }

    public XmpPacketWrapper GetPacketWrapper()
    {
        // Each call asks the subclass for a wrapper, and nothing is cached here.
        return this.CreatePacketWrapper();
    }
}
