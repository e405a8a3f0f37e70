/// <summary>
/// Reads a fixed sequence of little-endian fields into an N1 built from record, then reads the
/// trailing data through sUq and replaces record only on success. If RasterOpTable has no match for
/// the raster operation code, it returns false and leaves record unchanged.
/// </summary>
internal sealed class ImageHeaderReader : ChunkHandler {
    public ImageHeaderReader() {}

    internal override bool TryRead(ref Record2 record, System.IO.Stream stream)
    {
        // The caller must already have read 8 bytes of this record, because the record's start is
        // taken as the current position minus 8.
        long originalPosition = stream.Position - 8;
        // r is not disposed, since disposing this BinaryReader would also close stream.
        var r = new System.IO.BinaryReader(stream);
        var header = new N1(record);
        header.d((DisplayMode)new xUq().UUqiFd(r));
        header.d(r.ReadInt32());
        header.v(r.ReadInt32());
        header.c(r.ReadInt32());
        header.t(r.ReadInt32());

        var num = r.ReadUInt32();
        var rop3 = FilterKind.BLACKNESS;
        if (RasterOpTable.TryGetOperation(ref rop3, num))
        {
            header.d(rop3);
        }
        else
        {
            return false;
        }
        
        header.n(r.ReadInt32());
        header.B(r.ReadInt32());
        header.d((ResourceData)new BinaryDataReader().bXiFd(r));
        header.d((RecordBody)new BodyReader().UUqiFd(r));
        header.d((TargetHandle)r.ReadUInt32());
        header.d(r.ReadUInt32());
        header.v(r.ReadUInt32());
        header.c(r.ReadUInt32());
        header.t(r.ReadUInt32());
        header.b(r.ReadInt32());
        header.m(r.ReadInt32());
            
        var palette = new sUq(originalPosition, header.GetSize(), header.jim(), header.jio(), header.jip(), header.jiq(), (Extent)header.jil());
        header.d(palette.d(r));
        record = header;
        return true;
    }
}
