/*
 * Reads and writes the fields of a TIFF raster record in one fixed order: color index, mode,
 * style, position, an optional version, rows, columns, size and an optional versioned header.
 * Reading picks the header form from the record position, while writing picks it from the header
 * payload.
 */
using System;

/// <summary>
/// Reads and writes TIFF raster record data.
/// </summary>
internal sealed class TiffRasterSerializer : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        ITiffRasterData data = element as ITiffRasterData;
        if (data == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
        }

        // The record carries a header unless its offset equals the block's high byte plus 3; e.g.
        // block 0x0500 gives 8, so an offset of 8 means a version word is read and no header.
        bool hasHeader = record.GetOffset() != ((short)record.GetBlock() >> 8) + 3;

        data.SetColorIndex((ColorIndex)reader.ReadUInt16());
        data.SetMode(reader.ReadInt16());
        data.SetStyle(reader.ReadInt16());
        data.SetPosition(reader.ReadPoint());
        if (!hasHeader)
        {
            data.SetVersion(reader.ReadInt16());
        }

        data.SetRows(reader.ReadInt16());
        data.SetColumns(reader.ReadInt16());
        data.SetSize(reader.ReadPoint());

        if (hasHeader)
        {
            data.SetHeader(new VersionedHeader());
            ImageHeaderIO.ReadHeader(data.GetHeader(), reader, false);
        }
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        ITiffRasterData data = element as ITiffRasterData;
        if (data == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
        }

        writer.WriteWord((int)data.GetColorIndex());
        writer.WriteInt16(data.GetMode());
        writer.WriteInt16(data.GetStyle());
        writer.WritePointYX(data.GetPosition());

        // The version is written only when there is no non-empty header payload. This mirrors the
        // reader, which expects exactly one of the version and the header.
        if (data.GetHeader() == null || data.GetHeader().GetPayload().Length == 0)
        {
            writer.WriteInt16(data.GetVersion());
        }

        writer.WriteInt16(data.GetRows());
        writer.WriteInt16(data.GetColumns());
        writer.WritePointYX(data.GetSize());

        if (data.GetHeader() != null && data.GetHeader().GetPayload().Length != 0)
        {
            ImageHeaderIO.WriteHeader(data.GetHeader(), writer);
        }
    }
}
