/// <summary>
/// Parses one record from the stream into a FileHeader4. It reads the fixed fields and then the
/// raster operation code, and maps that code. It then reads the bitmap payload that the stored
/// offsets point to, and replaces context only when every step succeeds.
/// </summary>
internal sealed class HeaderReader4 : StreamLoaderBase {
    public HeaderReader4() {
    }

    internal override bool Parse(ref ReadContext context, System.IO.Stream stream) {
        // The caller has already read 8 bytes of this record, so stepping back gives the record
        // start that BitmapEntry uses as the base for the bitmap offsets.
        long recordStart = stream.Position - 8;

        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

        FileHeader4 header = new FileHeader4(context);

        header.SetBounds((BoundingRect)new RecordReader2().Read(reader));

        header.SetXDest(reader.ReadInt32());
        header.SetYDest(reader.ReadInt32());
        header.SetXSrc(reader.ReadInt32());
        header.SetYSrc(reader.ReadInt32());
        header.SetCxSrc(reader.ReadInt32());
        header.SetCySrc(reader.ReadInt32());
        header.SetOffBmiSrc(reader.ReadUInt32());
        header.SetCbBmiSrc(reader.ReadUInt32());
        header.SetOffBitsSrc(reader.ReadUInt32());
        header.SetCbBitsSrc(reader.ReadUInt32());
        header.SetUsageSrc((HeaderFlags)reader.ReadUInt32());

        uint operationCode = reader.ReadUInt32();

        RasterOperation operation = RasterOperation.BLACKNESS;

        if (RasterOperationMap.TryGetOperation(ref operation, operationCode)) {
            header.SetRasterOperation(operation);
        } else {
            // An unmapped operation code stops parsing here, before the destination size or bitmap
            // are read, and context is left unchanged.
            return false;
        }

        header.SetCxDest(reader.ReadInt32());
        header.SetCyDest(reader.ReadInt32());

        BitmapEntry bitmap = new BitmapEntry(recordStart, header.GetRecordSize(), header.GetOffBmiSrc(), header.GetCbBmiSrc(), header.GetOffBitsSrc(), header.GetCbBitsSrc(), (ImageFormat4)(ushort)header.GetUsageSrc());
        header.SetBitmap(bitmap.ReadPayload(reader));

        context = header;
        return true;
    }
}
