using System;
using SelneNo;
using SelneNo.Xmp;
using SelneNo.Xmp.Schemas.XmpBaseSchema;

/// <summary>
/// Represents a UUID box holding XMP metadata.
/// </summary>
internal sealed class XmpMetadataBlock : UuidBox, IHasXmpData, IHasMetadata
{
    /// <summary>
    /// The 'uuid' box type.
    /// </summary>
    private const int UuidBoxType = 0x75756964;

    /// <summary>
    /// Holds the wrapper behind XmpData. The setter replaces null with a default packet, so after
    /// construction this is never null.
    /// </summary>
    private XmpPacketWrapper _packageWrapper;

    /// <summary>
    /// Initializes a new instance of the <see cref="XmpMetadataBlock"/> class.
    /// </summary>
    public XmpMetadataBlock() : this(null)
    {
        this.XmpData = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmpMetadataBlock"/> class.
    /// </summary>
    /// <param name="xmpData">The XMP data.</param>
    public XmpMetadataBlock(XmpPacketWrapper xmpData) : base(UuidBoxType, Defaults2.BoxLength)
    {
        this.XmpData = xmpData;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="XmpMetadataBlock"/> class.
    /// </summary>
    /// <param name="id">Box identifier.</param>
    /// <param name="data">Box binary data.</param>
    public XmpMetadataBlock(int id, byte[] data) : base(id, data)
    {
        // This constructor reads the XMP packet from the payload the base constructor stored from
        // data.
        this.XmpData = XmpPacketWrapper.FromBinaryData(this.payload);
    }

    /// <summary>
    /// Gets or sets the XMP data wrapper.
    /// </summary>
    /// <value>
    /// The XMP data wrapper.
    /// </value>
    public XmpPacketWrapper XmpData
    {
        get { return _packageWrapper; }
        set
        {
            XmpPacketWrapper packageWrapper = value;
            // A null value is replaced with a fresh packet that has a new header id, a read-only
            // trailer and a basic package. That packet's created and modify dates are both set to
            // the current UTC time.
            if (packageWrapper == null)
            {
                const bool readOnly = true;
                var headerPi = new XmpHeaderPi(Guid.NewGuid().ToString());
                var trailerPi = new XmpTrailerPi(readOnly);
                var meta = new XmpMeta();
                packageWrapper = new XmpPacketWrapper(headerPi, trailerPi, meta);
                var basicPackage = new XmpBasicPackage();
                var now = DateTime.UtcNow;
                basicPackage.SetModifyDate(now);
                basicPackage.SetCreatedDate(now);
                packageWrapper.AddPackage(basicPackage);
            }

            _packageWrapper = packageWrapper;
        }
    }

    /// <summary>
    /// Gets the box payload: the box GUID followed by the serialized XMP data.
    /// </summary>
    /// <returns>The payload.</returns>
    public override byte[] GetPayload2()
    {
        byte[] resourceData = this.XmpData.SerializeXmp();
        // Layout is the box GUID, taking TagSize bytes, followed directly by the serialized XMP
        // bytes.
        byte[] data = new byte[Defaults2.TagSize + resourceData.Length];
        Array.Copy(this.GetGuid().ToByteArray(), data, Defaults2.TagSize);
        Array.Copy(resourceData, 0, data, Defaults2.TagSize, resourceData.Length);
        return data;
    }

    /// <summary>
    /// Sets the box payload and reads the XMP data from it.
    /// </summary>
    /// <param name="value">The payload.</param>
    public override void SetPayload(byte[] value)
    {
        byte[] guidBytes = new byte[Defaults2.TagSize];
        // The value must hold at least TagSize bytes for the GUID, otherwise Array.Copy throws.
        // The remaining bytes become the payload.
        Array.Copy(value, guidBytes, guidBytes.Length);
        this.SetGuid(new Guid(guidBytes));
        this.payload = new byte[value.Length - guidBytes.Length];
        Array.Copy(value, guidBytes.Length, this.payload, 0, this.payload.Length);
        // XmpData is parsed after the payload is stored, so both always describe the same bytes.
        this.XmpData = XmpPacketWrapper.FromBinaryData(this.payload);
    }

    /// <summary>
    /// Serializes XMP resource data.
    /// </summary>
    /// <returns>Serialized XMP resource data.</returns>
    protected override byte[] GetPayload()
    {
        return this.GetPayload2();
    }
}
