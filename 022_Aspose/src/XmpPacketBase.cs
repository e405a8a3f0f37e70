/// <summary>
/// Base for XMP packet sources built from raw bytes or from XML text. The byte constructor rejects
/// null or empty input, keeps the array and decodes it as UTF-8 into text. The string constructors
/// reject null or empty XML, test whether it parses as XML and keep the string; subclasses build
/// the packet in CreatePacket.
/// </summary>
internal abstract class XmpPacketBase : ExtendedHandlerBase, IXmpPacketSource {
    protected readonly byte[] rawBytes;
    protected readonly string text;
    protected abstract Aspose.PSD.Xmp.XmpPacketWrapper CreatePacket();
    /// <summary>
    /// Field initializers run before the constructor body, so encoding is already UTF-8 when the
    /// byte constructor decodes with it.
    /// </summary>
    protected readonly System.Text.Encoding encoding = System.Text.Encoding.UTF8;
    protected bool preserveWhitespace = true;
    protected bool throwOnInvalid = true;
    protected XmpPacketBase(byte[] data) {
        if (data == null) {
            throw new System.ArgumentNullException(StringTable.Get(1625673974));
        }
        if (data.Length == 0) {
            throw new System.ArgumentOutOfRangeException(StringTable.Get(1625673953));
        }
        rawBytes = data;
        text = encoding.GetString(data, 0, data.Length);
    }
    /// <summary>
    /// Defaults to throwing when the XML doesn't parse.
    /// </summary>
    protected XmpPacketBase(string xml) : this(xml, true) {
    }
    protected XmpPacketBase(string xml, bool throwOnInvalid) {
        // Assigned first, so the catch below sees the caller's choice.
        this.throwOnInvalid = throwOnInvalid;
        if (string.IsNullOrEmpty(xml)) {
            throw new System.ArgumentNullException(StringTable.Get(1625673948), StringTable.Get(1625673943));
        }
        try {
            // The parsed document is thrown away; the call only tests whether the XML is
            // well-formed.
            new System.Xml.XmlDocument().LoadXml(xml);
        } catch (System.Xml.XmlException exception) {
            // With throwing off, malformed XML is still kept as text.
            if (this.throwOnInvalid) {
                throw new Aspose.PSD.CoreExceptions.XmpException(string.Format(StringTable.Get(1625673910), (object)exception.Message, (object)xml));
            }
        }
        // rawBytes is left null on this path; only text is set.
        text = xml;
    }
}
