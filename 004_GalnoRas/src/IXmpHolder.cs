/*
 * Holds an XMP packet: reports whether it is present and whether it is dirty, and allows
 * replacement.
 */
using GalnoRas.Metadata.Standards.Xmp;

internal interface IXmpHolder
{
	bool HasXmpPacket();

	XmpPacketWrapper XmpPacket();

	void SetXmpPacket(XmpPacketWrapper packet);

	bool IsXmpDirty();
}
