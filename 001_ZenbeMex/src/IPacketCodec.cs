/// <summary>
/// Reports a packet size and encodes a data range, with sequence and type, into a byte array,
/// optionally with a header.
/// </summary>
internal interface IPacketCodec {
    int GetPacketSize();
    byte[] EncodePacket(long sequence, short type, byte[] data, int offset, int length);
    byte[] EncodePacketWithHeader(long sequence, short type, byte[] data, int offset, int length, int headerLength, byte[] header);
}
