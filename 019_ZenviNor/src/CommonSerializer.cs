/*
 * Reads and writes the bitmap header block held by a StreamBundle. ReadBitmapInfo picks a record
 * type from the header's size field and stores it as the bundle's source info. It sizes the
 * trailing data from the header, checked against the bytes left before the block end. It then
 * reads the bytes before that data as payload and the data itself as header bytes. WriteBitmapInfo
 * writes the stored record back in the same field order, followed by the payload and the header
 * bytes in the order they were read.
 */
using System;


/// <internal/>
internal static class CommonSerializer
{
    /// <internal/>
    internal static void ReadBitmapInfo(StreamBundle visioWriteInstance, BinaryStreamReader2 binReader, ChunkFlags colorMapType, long nextOffset)
    {
        int paletteSize = 0;

        int size = binReader.ReadInt32();
        // A size of 12 selects the short record with 16-bit dimension fields; any other value is
        // read as the longer record with 32-bit fields.
        switch (size)
        {
            case 12:
            {
                PairRecord coreHeader = new PairRecord();
                coreHeader.arop(size);
                coreHeader.SetSecondValue(binReader.ReadInt16());
                coreHeader.SetFirstValue(binReader.ReadInt16());
                coreHeader.aror(binReader.ReadInt16());
                coreHeader.arot((BitDepth)(short)binReader.ReadUInt16());
                visioWriteInstance.SetSourceInfo(coreHeader);

                PairRecord dibInfo = visioWriteInstance.GetSourceInfo() as PairRecord;

                // Bits per row are rounded up to a multiple of 32 and then turned into bytes. For
                // example, 10 × 1 × 24 = 240 bits; adding 31 gives 271, masking gives 256, and
                // shifting right by 3 gives 32 bytes per row.
                long rowSize = ((((long)dibInfo.GetSecondValue() * dibInfo.aroq() * (short)dibInfo.aros()) + 31) & ~31L) >> 3;
                // The row count is taken as an absolute value, so a negative field gives the same
                // size as its positive.
                paletteSize = GetDataSize(rowSize * System.Math.Abs((long)dibInfo.GetFirstValue()), binReader, nextOffset);
                break;
            }
            default:
            {
                TableRecord4 infoHeader = new TableRecord4();
                infoHeader.arop(size);
                infoHeader.SetSizeValue(binReader.ReadInt32());
                infoHeader.SetFlagBits(binReader.ReadInt32());
                infoHeader.aror(binReader.ReadInt16());
                infoHeader.arot((BitDepth)(short)binReader.ReadUInt16());
                infoHeader.SetOwnerHandle((suf)binReader.ReadInt32());
                infoHeader.SetCountValue(binReader.ReadInt32());
                infoHeader.SetExtraValueA(binReader.ReadInt32());
                infoHeader.SetExtraValueB(binReader.ReadInt32());
                infoHeader.SetRightIndex(binReader.ReadInt32());
                infoHeader.SetLeftIndex(binReader.ReadInt32());
                visioWriteInstance.SetSourceInfo(infoHeader);

                TableRecord4 header = visioWriteInstance.GetSourceInfo() as TableRecord4;

                int compression = (int)header.GetOwnerHandle();
                // For these three values the size is computed from the dimensions; for any other
                // value the header's stored count is used instead.
                if (compression == 0 || compression == 3 || compression == 11)
                {
                    long imgSize = ((((long)header.GetSizeValue() * header.aroq() * (short)header.aros()) + 31) & ~31L) >> 3;
                    paletteSize = GetDataSize(imgSize * System.Math.Abs((long)header.GetFlagBits()), binReader, nextOffset);
                }
                else
                {
                    paletteSize = GetDataSize(header.GetCountValue(), binReader, nextOffset);
                }
                break;
            }
        }


        // These are the bytes between the current position and the trailing data, where the block
        // end is taken as the marker plus nextOffset * 2 bytes.
        int bytesToRead = (int)(binReader.GetMarker() + nextOffset * 2 - binReader.GetPosition() - paletteSize);

        // Three bytes or fewer leave the payload unset. Otherwise the length is trimmed by colour
        // map type: 1030 bytes become 1028 for Bgr and stay 1030 for Bgra, and any other type
        // stores an empty array.
        if (bytesToRead > 3)
        {
            switch (colorMapType)
            {
                case ChunkFlags.Bgr:
                    bytesToRead = bytesToRead & ~3; // Multiple of 4
                    break;
                case ChunkFlags.Bgra:
                    bytesToRead = bytesToRead & ~1; // Multiple of 2
                    break;
                default:
                    bytesToRead = 0;
                    break;
            }

            visioWriteInstance.SetPayloadBytes(binReader.ReadBytes(bytesToRead));
        }

        // Read last, after any payload.
        visioWriteInstance.SetHeaderBytes(binReader.ReadBytes(paletteSize));

    }

    private static int GetDataSize(long size, BinaryStreamReader2 binReader, long nextOffset)
    {
        // These are the bytes left before the block end. A negative value is clamped to 0 for the
        // comparison, so then only a size of 0 passes.
        long available = binReader.GetMarker() + nextOffset * 2 - binReader.GetPosition();
        if (size < 0 || size > System.Math.Max(available, 0L))
        {
            throw new ArgumentException("Bitmap data size is out of range.");
        }

        return (int)size;
    }

    /// <internal/>
    internal static void WriteBitmapInfo(StreamBundle visioWriteInstance, BinaryRecordWriter7 writer)
    {
        // With no header but pixel memory present, LoadPixelData is called first so that a header
        // exists to write.
        if (visioWriteInstance.GetSourceInfo() == null && visioWriteInstance.GetMemory() != null)
        {
            BitmapWriter.LoadPixelData(visioWriteInstance);
        }

        var header = visioWriteInstance.GetSourceInfo() as TableRecord4;

        if (null != header)
        {
            var headerInfo = header;
            writer.WriteInt32(headerInfo.aroo());
            writer.WriteInt32(headerInfo.GetSizeValue());
            writer.WriteInt32(headerInfo.GetFlagBits());
            writer.WriteInt16(headerInfo.aroq());
            writer.WriteWord((short)headerInfo.aros());
            writer.WriteInt32((int)headerInfo.GetOwnerHandle());
            // The count field is written from the actual length of the header bytes rather than
            // from the stored value, so it matches the bytes written below.
            writer.WriteInt32(visioWriteInstance.GetHeaderBytes().Length);
            writer.WriteInt32(headerInfo.GetExtraValueA());
            writer.WriteInt32(headerInfo.GetExtraValueB());
            writer.WriteInt32(headerInfo.GetRightIndex());
            writer.WriteInt32(headerInfo.GetLeftIndex());
        }
        else
        {
            var info = visioWriteInstance.GetSourceInfo() as PairRecord;
            if (info != null)
            {
                writer.WriteInt32(info.aroo());
                writer.WriteInt16(info.GetSecondValue());
                writer.WriteInt16(info.GetFirstValue());
                writer.WriteInt16(info.aroq());
                writer.WriteWord((short)info.aros());
            }
            else
            {
                // Neither record type is present, so there is no header to write.
                throw new ArgumentException(ResourceStrings2.GetString(-923761499));
            }
        }

        // The payload and header bytes follow in the order ReadBitmapInfo consumed them, and
        // either is skipped when null.
        if (visioWriteInstance.GetPayloadBytes() != null)
        {
            writer.WriteBytes(visioWriteInstance.GetPayloadBytes());
        }

        if (visioWriteInstance.GetHeaderBytes() != null)
        {
            writer.WriteBytes(visioWriteInstance.GetHeaderBytes());
        }
    }
}
