/*
 * Reads and writes the font description of a WMF create-font-indirect object in a fixed field
 * order. The order is five 16-bit values, then eight single bytes, then a null-terminated face
 * name that may use the rest of the record, then optional trailing bytes. ProcessRecord and
 * SelectObjectHandle must keep this order identical, or written records will not read back.
 */
using System;

using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfCreateFontHandler : WmfSelectObjectRecordHandler
{
    /// <summary>
    /// Deserializes WMF object.
    /// </summary>
    /// <param name="metaObject">WMF object to deserialize.</param>
    /// <param name="reader">Data reader to use.</param>
    /// <param name="record">Parent record structure.</param>
    /// <exception cref="System.ArgumentException"></exception>
    public override void ProcessRecord(WmfObject metaObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfCreateFontInDirect obj = metaObject as WmfCreateFontInDirect;

        // Any other object type is rejected with an ArgumentException naming both this handler
        // type and the object type.
        if (obj == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765660) + metaObject.GetType().Name);
        }

        // The base handler runs first, so the font fields are read from wherever it leaves the
        // reader.
        base.ProcessRecord(metaObject, reader, record);

        obj.LogFont.Height = reader.ReadInt16();
        obj.LogFont.Width = reader.ReadInt16();
        obj.LogFont.Escapement = reader.ReadInt16();
        obj.LogFont.Orientation = reader.ReadInt16();
        obj.LogFont.Weight = (EmfLogFontWeight)reader.ReadInt16();
        obj.LogFont.Italic = reader.ReadByte2();
        obj.LogFont.Underline = reader.ReadByte2();
        obj.LogFont.Strikeout = reader.ReadByte2();
        obj.LogFont.CharSet = (WmfCharacterSet)reader.ReadByte2();
        obj.LogFont.OutPrecision = (WmfOutPrecision)reader.ReadByte2();
        obj.LogFont.ClipPrecision = (WmfClipPrecisionFlags)reader.ReadByte2();
        obj.LogFont.Quality = (WmfFontQuality)reader.ReadByte2();
        obj.LogFont.PitchAndFamily = new WmfPitchAndFamily(reader.ReadByte2());

        long recordPosition = RecordSizeHelper.GetRecordByteSize(record);

        // The face name may take every byte left in the record. For example, a 50-byte record with
        // 24 bytes already consumed allows 26 bytes.
        int facenameLength = (int)(recordPosition - (reader.GetPosition() - reader.GetOffset()));
        obj.LogFont.Facename = reader.ReadNullTerminatedString(facenameLength);

        // Extended records data
        int extendedLength = (int)(recordPosition - (reader.GetPosition() - reader.GetOffset()));
        // Only more than 2 leftover bytes are kept; 2 or fewer remain unread and ExtendedBytes is
        // not assigned.
        if (extendedLength > 2)
        {
            obj.ExtendedBytes = reader.ReadBytes(extendedLength);
        }
    }

    /// <summary>
    /// Serializes WMF object.
    /// </summary>
    /// <param name="metaObject">WMF object.</param>
    /// <param name="writer">Data writer.</param>
    /// <exception cref="System.ArgumentException">
    /// </exception>
    public override void SelectObjectHandle(WmfObject metaObject, WmfWriter writer)
    {
        WmfCreateFontInDirect obj = metaObject as WmfCreateFontInDirect;

        if (obj == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765691) + metaObject.GetType().Name);
        }

        // Each numeric field is cast back to the width it was read with, 16-bit then 8-bit, in the
        // same order as ProcessRecord.
        writer.cjgo((short)(obj.LogFont.Height));
        writer.cjgo((short)(obj.LogFont.Width));
        writer.cjgo((short)(obj.LogFont.Escapement));
        writer.cjgo((short)(obj.LogFont.Orientation));
        writer.cjgo((short)((int)obj.LogFont.Weight));
        writer.cjgv(obj.LogFont.Italic);
        writer.cjgv(obj.LogFont.Underline);
        writer.cjgv(obj.LogFont.Strikeout);
        writer.cjgv((byte)obj.LogFont.CharSet);
        writer.cjgv((byte)obj.LogFont.OutPrecision);
        writer.cjgv((byte)obj.LogFont.ClipPrecision);
        writer.cjgv((byte)obj.LogFont.Quality);
        writer.cjgv(obj.LogFont.PitchAndFamily.ByteData);
        writer.cjhd(obj.LogFont.Facename);

        // Trailing bytes are written only when ExtendedBytes is not null. The reader assigns it
        // only when more than 2 bytes followed the face name.
        if (obj.ExtendedBytes != null)
        {
            writer.cjgw(obj.ExtendedBytes);
        }
    }
}
