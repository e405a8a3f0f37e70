/// <summary>
/// Decodes a big-endian blob of at least 16 bytes into a RepresentationItem: a uint32 start at
/// offset 0, int16 normal and owner at 4 and 6, a uint32 end at 8, and int16 direction and parent
/// at 12 and 14. Shorter input throws, and bytes past 16 are ignored. GetVersion returns a
/// constant.
/// </summary>
[StringValue]
internal sealed class HeaderReader10 : IBlobDecoder
{
    public int GetVersion() {
        return 1005;
    }

    public BinaryRecord Decode(byte[] data) {
        RepresentationItem ds = new RepresentationItem();

        if (data.Length < 16) {
            throw new PsdErrorWrapper("Wrong DimAssoc EED data length.", ds);
        }

        ds.SetStart(new FixedPoint(BigEndianConverter.ReadUInt32BigEndian(data, 0)));
        ds.SetNormal((ByteOrderKind)BigEndianConverter.ReadInt16BigEndian(data, 4));
        ds.SetOwner((EntityRef)BigEndianConverter.ReadInt16BigEndian(data, 6));
        ds.SetEnd(new FixedPoint(BigEndianConverter.ReadUInt32BigEndian(data, 8)));
        ds.SetDirection((ByteOrderKind)BigEndianConverter.ReadInt16BigEndian(data, 12));
        ds.SetParent((EntityRef)BigEndianConverter.ReadInt16BigEndian(data, 14));
        return ds;
    }
}
