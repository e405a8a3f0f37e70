/*
 * Reads a fixed-layout raster header field by field in stream order; two enum fields are checked
 * and an unknown value stops the read with ReaderIoError.
 */
using System;
using System.IO;

internal sealed class ObjectHeaderReader
    : EntityReader {
    internal override ShallowCloneable ReadEntity(global::System.IO.BinaryReader binaryReader) {
        var entry = new RasterHeader();
        entry.SetRevision(binaryReader.ReadUInt32());
        entry.SetWidth(binaryReader.ReadInt32());
        entry.SetHeight(binaryReader.ReadInt32());
        entry.SetFormat(binaryReader.ReadUInt16());
        ushort heType = binaryReader.ReadUInt16();
        // An undefined kind throws before any later field is read, so a partly filled header is
        // never returned.
        if (Enum.IsDefined(typeof(SlotKind), heType)) {
            entry.SetExtension((SlotKind)heType);
        }
        else
            throw new ReaderIoError(ResourceStrings2.GetString(-922804791));
        uint compression = binaryReader.ReadUInt32();
        // Compression is checked the same way, after the first four fields have been read.
        if (Enum.IsDefined(typeof(BitmapCompression2), compression))
        {
            entry.SetColorMode((BitmapCompression2)compression);
        }
        else
            throw new ReaderIoError(ResourceStrings2.GetString(-922804857));
        entry.SetDataSize(binaryReader.ReadUInt32());
        entry.SetBitDepth(binaryReader.ReadInt32());
        entry.SetPlaneCount(binaryReader.ReadInt32());
        entry.SetFlags(binaryReader.ReadUInt32());
        entry.SetChecksum(binaryReader.ReadUInt32());
        return entry;
    }
}
