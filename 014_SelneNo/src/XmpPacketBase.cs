using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using SelneNo.CoreExceptions;
using SelneNo.Xmp;

/// <summary>
/// The base implementation of <see cref="IXmpSource"/>.
/// </summary>
internal abstract class XmpPacketBase : ReservedMarker8, IXmpSource
{
    /// <summary>
    /// Filled the first time GetXmlDocument is called and reused after that, so later changes to
    /// the raw bytes are not reflected in it.
    /// </summary>
    private XmlDocument _xmp;
    /// <summary>
    /// Holds the extracted XML bytes when extraction finds any, and the raw input bytes when it
    /// does not.
    /// </summary>
    private byte[] _xmpData;

    /// <summary>
    /// Gets an instance of <see cref="XmpPacketWrapper"/> XMP metadata packet.
    /// </summary>
    /// <returns>XMP metadata.</returns>
    protected abstract XmpPacketWrapper ParsePacket();

    /// <summary>
    /// Initializes a new instance of the <see cref="XmpPacketBase"/> class.
    /// </summary>
    /// <param name="packet">The packet.</param>
    /// <param name="throwExceptions">Whether to throw exceptions.</param>
    public XmpPacketBase(Stream packet, bool throwExceptions)
        : this(
            packet != null ? StreamHelper.ReadBytes(packet, (int)(packet.Length - packet.Position)) : null,
            throwExceptions)
    {
    }

    /// <summary>
    /// Whether to throw exceptions while reading the packet.
    /// </summary>
    /// <remarks>
    /// Default is true.
    /// </remarks>
    protected bool strictMode = true;
    private bool _allowed = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="XmpPacketBase"/> class.
    /// </summary>
    /// <param name="packetData">The packet data.</param>
    /// <param name="throwExceptions">Whether to throw exceptions.</param>
    protected XmpPacketBase(byte[] packetData, bool throwExceptions)
    {
        // Null or empty data throws only when throwExceptions is set; otherwise construction goes
        // on and the stored data may be null.
        if ((packetData == null || packetData.Length == 0) && throwExceptions)
        {
            throw new ArgumentException(StringTable.GetString(1522778184), StringTable.GetString(1522533921));
        }

        this.SetPacketData(packetData);
        this.strictMode = throwExceptions;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmpPacketBase"/> class.
    /// </summary>
    /// <param name="packet">The packet.</param>
    /// <param name="throwExceptions">Whether to throw exceptions.</param>
    protected XmpPacketBase(string packet, bool throwExceptions = true)
    {
        if (string.IsNullOrEmpty(packet))
        {
            // Unlike the byte constructor, a null or empty string always throws, whatever
            // throwExceptions is set to.
            throw new ArgumentNullException(StringTable.GetString(1522533930), StringTable.GetString(1522533919));
        }

        // The string is encoded as UTF-8 before it is stored.
        this.SetPacketData(Encoding.UTF8.GetBytes(packet));
        this.strictMode = throwExceptions;
    }

    /// <summary>
    /// Gets the XMP <see cref="System.Xml.XmlDocument"/> object defining object metadata.
    /// </summary>
    public XmlDocument GetXmlDocument()
    {
        if (this._xmp != null)
        {
            return this._xmp;
        }

        return this._xmp = XmlHelper2.LoadDocument(this.GetRawData());
    }

    /// <summary>
    /// Gets the packet data.
    /// </summary>
    public byte[] GetRawData()
    {
        return this._xmpData;
    }

    private void SetPacketData(byte[] packet)
    {
        var extracted = XmlHelper2.ExtractXmlBytes(packet);
        // If no XML region is found, the input is kept as it is, which may include surrounding
        // bytes.
        this._xmpData = extracted == null ? packet : extracted.ToArray();
    }

    /// <summary>
    /// Gets a value indicating whether this instance is allowed.
    /// </summary>
    public bool IsAllowed()
    {
        return this._allowed;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is allowed.
    /// </summary>
    public void SetAllowed(bool value)
    {
        this._allowed = value;
    }

    /// <summary>
    /// Gets an instance of <see cref="XmpPacketWrapper"/> XMP metadata packet.
    /// </summary>
    /// <exception cref="XmpException">XMP packet cannot be read
    /// due to some internal problem.</exception>
    public XmpPacketWrapper GetXmpPacket()
    {
        try
        {
            return this.ParsePacket();
        }
        catch (Exception ex)
        {
            // In strict mode the original exception is not kept as the inner exception of the
            // XmpException that is thrown.
            if (this.strictMode)
            {
                throw new XmpException();
            }

            // In lenient mode the failure is logged and the method returns null, so callers must
            // handle a null packet.
            ErrorLogger.apod(ex);
        }

        return null;
    }
}
