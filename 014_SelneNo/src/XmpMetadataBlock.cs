/*
 * Represents a UUID box that carries an XMP packet, serialized as the UUID's bytes followed by the
 * packet bytes. Every constructor assigns XmpData, and its setter replaces null with a fresh
 * packet, so XmpData never returns null.
 */
using System;

sealed class XmpMetadataBlock : Jpeg2000UuidBox, SelneNo.Xmp.IHasXmpData, SelneNo.IHasMetadata
{
    private SelneNo.Xmp.XmpPacketWrapper xmpData;

    public XmpMetadataBlock () : this((SelneNo.Xmp.XmpPacketWrapper) null)
    {
        XmpData = null;
    }

    public XmpMetadataBlock (SelneNo.Xmp.XmpPacketWrapper packet) : base(1970628964, LoaderConstants2.XmpUuid)
    {
        XmpData = packet;
    }

    public XmpMetadataBlock (int type, byte[] data) : base(type, data)
    {
        // Parses the bytes held in payload2 once the base constructor has run.
        XmpData = SelneNo.Xmp.XmpPacketWrapper.FromBytes(payload2);
    }

    public SelneNo.Xmp.XmpPacketWrapper XmpData
    {
        get => xmpData;

        set
        {
            SelneNo.Xmp.XmpHeaderPi header;

            if (value == null)
            {
                // A fresh packet gets a random GUID for its header, an empty meta, and a basic
                // package whose create and modify dates share one UTC time.
                Guid id = Guid.NewGuid();
                header = new SelneNo.Xmp.XmpHeaderPi(id.ToString());
                SelneNo.Xmp.XmpTrailerPi trailer = new SelneNo.Xmp.XmpTrailerPi(true);
                SelneNo.Xmp.XmpMeta meta = new SelneNo.Xmp.XmpMeta();
                value = new SelneNo.Xmp.XmpPacketWrapper(header, trailer, meta);
                SelneNo.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage package = new SelneNo.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage();
                DateTime now = DateTime.UtcNow;
                package.SetModifyDate(now);
                package.SetCreatedDate(now);
                value.AddPackage(package);
            }

            xmpData = value;
        }
    }

    public override byte[] GetPayload3 ()
    {
        // The packet is serialized anew on each call, so changes to XmpData appear in the next
        // payload.
        byte[] data = XmpData.ToBytes();
        byte[] result = new byte[LoaderConstants2.UuidSize + data.Length];
        Array.Copy(GetUuid().ToByteArray(), result, LoaderConstants2.UuidSize);
        Array.Copy(data, 0, result, LoaderConstants2.UuidSize, data.Length);
        return result;
    }

    public override void SetPayload (byte[] data)
    {
        byte[] uuid = new byte[LoaderConstants2.UuidSize];
        // Data shorter than UuidSize makes Array.Copy throw, and the Guid byte constructor needs
        // exactly 16 bytes.
        Array.Copy(data, uuid, uuid.Length);
        SetUuid(new Guid(uuid));
        payload2 = new byte[data.Length - uuid.Length];
        Array.Copy(data, uuid.Length, payload2, 0, payload2.Length);
        XmpData = SelneNo.Xmp.XmpPacketWrapper.FromBytes(payload2);
    }

    protected override byte[] GetPayload ()
    {
        return GetPayload3();
    }
}
