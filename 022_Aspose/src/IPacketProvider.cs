/*
 * Returns an XMP packet wrapper.
 */
using Aspose.PSD.Xmp;

internal interface IPacketProvider {
    XmpPacketWrapper GetPacket();
}
