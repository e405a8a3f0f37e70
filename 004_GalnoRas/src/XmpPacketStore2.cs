/*
 * Stores an XMP packet in a JPEG 2000 UUID box keyed by a fixed GUID. The setter encodes the
 * packet's XMP text into that box, and the reader decodes it back, returning null when the box has
 * no data.
 */
using System;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class XmpPacketStore2 : Jpeg2000Metadata, IXmpHolder
{
	private static readonly Guid XmpMetadataKey = new Guid("cbcf7abe-a997-e842-9c71-999491e3afac");

	public void SetXmpPacket(XmpPacketWrapper packet)
	{
		Guard.ThrowIfNull(packet, "packet");
		IsXmpDirty();
		WriteUuidBox(XmpMetadataKey, GetEncoding().GetBytes(packet.GetXmpRepresentation()));
	}
	public bool IsXmpDirty() => HasUuidBox(XmpMetadataKey);
	public XmpPacketWrapper XmpPacket()
	{
		byte[] xmpBytes = ReadUuidData(XmpMetadataKey);
		if (xmpBytes == null)
			return null;
		XmpPacketLoader xmp = new XmpPacketLoader(GetEncoding().GetString(xmpBytes));
		return xmp.GetPacketWrapper();
	}

	public bool HasXmpPacket() => FindUuidBox(XmpMetadataKey) != null;
}
