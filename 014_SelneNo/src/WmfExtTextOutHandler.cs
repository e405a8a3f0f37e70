/*
 * Reads and writes the WMF ExtTextOut record: a point, the string length, the option flags, an
 * optional rectangle, code-page-1250 text and an optional array of Int16 spacing values. Both
 * directions call IsRectangleRequired, so the rectangle's presence matches between them. Reading
 * also checks lengths against the bytes left in the record.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfExtTextOutHandler : WmfRecordHandler2
{
    public override void ReadExtTextOut(WmfObject wmfRecord, WmfReader dataStream, WmfRecord record)
    {
        WmfExtTextOut instance = wmfRecord as WmfExtTextOut;
        if (instance == null)
        {
            // Both methods accept only WmfExtTextOut records and throw ArgumentException for any
            // other WmfObject.
            throw new ArgumentException(GetType().Name + " can work only with " + wmfRecord.GetType().Name);
        }

        // The point is read in swapped order, which WriteExtTextOut mirrors with WritePointYFirst.
        instance.Point = dataStream.ReadSwappedPoint();
        instance.StringLength = dataStream.ReadInt16();
        instance.FwOpts = dataStream.ReadUInt16();

        if (IsRectangleRequired(instance))
        {
            instance.Rectangle = new Rectangle(dataStream.ReadUInt16(), dataStream.ReadUInt16(), dataStream.ReadUInt16(), dataStream.ReadUInt16());
        }

        // A negative length, or one longer than the bytes still left in the record, is rejected
        // before any text is read.
        if (instance.StringLength < 0 || instance.StringLength > GetRemainingRecordSize(dataStream, record))
        {
            throw new ArgumentOutOfRangeException(nameof(record), "The text length of the record is outside the record bounds.");
        }

        byte extendedByte;
        // The extra byte reported by the reader is kept so that WriteStringPadded can reproduce
        // the same padding.
        instance.Text = dataStream.ReadCp1250String(instance.StringLength, out extendedByte);
        instance.ExtendedByte = extendedByte;

        // Dx is read only when two bytes per character remain; a StringLength of 5, for example,
        // needs 10 bytes. Otherwise Dx stays unset.
        if (IsRemainingDataEnough(dataStream, record, instance))
        {
            instance.Dx = dataStream.ReadInt16Array(instance.StringLength);
        }
    }

    public override void WriteExtTextOut(WmfObject wmfRecord, BinaryStreamWriter streamWriter)
    {
        WmfExtTextOut instance = wmfRecord as WmfExtTextOut;
        if (instance == null)
        {
            throw new ArgumentException(GetType().Name + " can work only with " + wmfRecord.GetType().Name);
        }

        streamWriter.WritePointYFirst(instance.Point);

        // The written length comes from Text.Length, not from the stored StringLength.
        streamWriter.WriteShort((short)instance.Text.Length);
        streamWriter.WriteWord(instance.FwOpts);

        if (IsRectangleRequired(instance))
        {
            streamWriter.WriteWord(instance.Rectangle.X);
            streamWriter.WriteWord(instance.Rectangle.Y);
            streamWriter.WriteWord(instance.Rectangle.Width);
            streamWriter.WriteWord(instance.Rectangle.Height);
        }

        streamWriter.WriteStringPadded(instance.Text, instance.ExtendedByte);

        // Dx is written only when it is present, matching the optional read.
        if (instance.Dx != null)
        {
            streamWriter.WriteShortArray(instance.Dx);
        }
    }

    private static bool IsRectangleRequired(WmfExtTextOut record)
    {
        EmfExtTextOutOptions options = (EmfExtTextOutOptions)record.FwOpts;

        return ((options & EmfExtTextOutOptions.ETO_OPAQUE) == EmfExtTextOutOptions.ETO_OPAQUE) ||
                ((options & EmfExtTextOutOptions.ETO_CLIPPED) == EmfExtTextOutOptions.ETO_CLIPPED);
    }

    private static bool IsRemainingDataEnough(WmfReader dataStream, WmfRecord record, WmfExtTextOut wmfRecord)
    {
        long recordRemauningSize = GetRemainingRecordSize(dataStream, record);
        int remDataLen = GetRemDataLen(wmfRecord);

        return (remDataLen >= 0 && remDataLen <= recordRemauningSize);
    }

    private static long GetRemainingRecordSize(WmfReader dataStream, WmfRecord record)
    {
        long recordSize = RecordHelpers.GetRecordSizeInBytes(record);
        // The remaining size is the record's start offset plus its byte size, minus the current
        // position. For example, 100 + 40 - 120 leaves 20 bytes.
        return dataStream.GetOffset() + recordSize - dataStream.GetPosition();
    }

    private static int GetRemDataLen(WmfExtTextOut record)
    {
        WmfExtTextOut instance = record;
        return instance.StringLength * 2;
    }
}
