using System;
using System.Linq;
using System.Xml;

/// <summary>
///     Structured representation of a Xmp packet
/// </summary>
internal abstract class XmpPacket : PacketBase, IXmpPacketHolder
{
    private XmlDocument _xmpMetadata;
    private byte[] _xmpPacket;
    protected bool ThrowOnError = true;
    private bool _isEnabled = true;

    /// <summary>
    ///     <para>Initializes a new instance of the<see cref="XmpPacket" /> class.</para>
    /// </summary>
    /// <param name="packet">Xmp packet</param>
    /// <param name="throwOnError">Throw exception on failure</param>
    /// <exception cref="ArgumentException">Packet is null or empty and throwOnError is set.</exception>
    protected XmpPacket(byte[] packet, bool throwOnError)
    {
        // An empty or null packet is rejected only when throwOnError is set; otherwise it is
        // stored as given.
        if ((packet == null || packet.Length == 0) && throwOnError)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312907098), StringDecoder.DecodeString(312825240));
        }
        SetPacketBytes(packet);
        // The flag is read only by GetPacket. Construction itself is not affected by it.
        ThrowOnError = throwOnError;
    }

    /// <summary>
    ///     <para>Initializes a new instance of the<see cref="XmpPacket" /> class.</para>
    /// </summary>
    /// <param name="xml">XML object</param>
    /// <param name="throwOnError">Throw exception on failure</param>
    /// <exception cref="ArgumentNullException">xml is null or empty</exception>
    protected XmpPacket(string xml, bool throwOnError = true)
    {
        // Unlike the byte constructor, this throws whatever throwOnError says.
        if (string.IsNullOrEmpty(xml))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312825263), StringDecoder.DecodeString(312825250));
        }
        SetPacketBytes(System.Text.Encoding.UTF8.GetBytes(xml));
        ThrowOnError = throwOnError;
    }

    /// <summary>
    ///     Gets the document.
    /// </summary>
    /// <returns>XmlDocument object</returns>
    public XmlDocument GetXmlDocument()
    {
        // The document is parsed on first use and then cached. Packet bytes are set only in the
        // constructors, so the cache cannot go stale. A failed load leaves the cache null and is
        // retried on the next call.
        if (_xmpMetadata == null)
        {
            var doc = XmlHelper.LoadDocument(GetPacketBytes());
            _xmpMetadata = doc;
        }

        return _xmpMetadata;
    }

    /// <summary>
    ///     Gets the Xmp packet.
    /// </summary>
    /// <returns>Returns Xmp packet</returns>
    public byte[] GetPacketBytes()
    {
        return _xmpPacket;
    }

    private void SetPacketBytes(byte[] data)
    {
        // Only the extracted XML segment is kept when one is found; otherwise the input bytes are
        // kept unchanged.
        _xmpPacket = XmlHelper.ExtractXmlSegment(data)?.ToArray() ?? data;
    }

    public bool IsEnabled()
    {
        return _isEnabled;
    }

    public void SetIsEnabled(bool isEnabled)
    {
        _isEnabled = isEnabled;
    }

    /// <summary>
    ///     Gets the Xmp packet wrapper.
    /// </summary>
    /// <returns>The wrapper, or null when it could not be built and no exception is thrown.</returns>
    /// <exception cref="SelneNo.CoreExceptions.XmpException"/>
    public SelneNo.Xmp.XmpPacketWrapper GetPacket()
    {
        try
        {
            return __nc668a2792731add0f61498e1();
        }
        catch (Exception ex)
        {
            // Any failure is replaced by an XmpException that carries no inner exception. In
            // non-throwing mode the failure is logged and null is returned.
            if (ThrowOnError)
            {
                throw new SelneNo.CoreExceptions.XmpException();
            }

            ErrorLogger.biop(ex);
        }

        return null;
    }

    /// <summary>
    ///     Must be overriden in derived classes.
    /// </summary>
    /// <returns>XmpPacketWrapper</returns>
    protected abstract SelneNo.Xmp.XmpPacketWrapper __nc668a2792731add0f61498e1();
}
