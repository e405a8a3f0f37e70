/*
 * Reads and writes the WMF create-font record body: fixed LogFont fields in a set order, a face
 * name, and optional trailing bytes. Apply first lets the base handler consume its part, then
 * measures what remains of the record from the reader's position relative to its offset. Write
 * emits the same field order, a null-terminated face name, then any kept trailing bytes.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

using System;

internal sealed class WmfCreateFontHandler : GraphicObjectRecordHandler
{
    public override void Apply(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        WmfCreateFontInDirect createFont = wmfObject as WmfCreateFontInDirect;
        if (createFont == null)
        {
            throw new ArgumentException(GetType().Name + " could support only " + typeof(WmfCreateRegion).Name +
                                        " but not: " + wmfObject.GetType().Name);
        }

        base.Apply(wmfObject, reader, record);

        // Four 16-bit values come first, then eight single bytes, in the same order Write
        // reproduces.
        createFont.LogFont.Height = reader.ReadInt16();
        createFont.LogFont.Width = reader.ReadInt16();
        createFont.LogFont.Escapement = reader.ReadInt16();
        createFont.LogFont.Orientation = reader.ReadInt16();
        createFont.LogFont.Weight = (EmfLogFontWeight)reader.ReadInt16();
        createFont.LogFont.Italic = reader.ReadByte2();
        createFont.LogFont.Underline = reader.ReadByte2();
        createFont.LogFont.Strikeout = reader.ReadByte2();
        createFont.LogFont.CharSet = (WmfCharacterSet)reader.ReadByte2();
        createFont.LogFont.OutPrecision = (WmfOutPrecision)reader.ReadByte2();
        createFont.LogFont.ClipPrecision = (WmfClipPrecisionFlags)reader.ReadByte2();
        createFont.LogFont.Quality = (WmfFontQuality)reader.ReadByte2();
        createFont.LogFont.PitchAndFamily = new WmfPitchAndFamily(reader.ReadByte2());

        var recordSize = RecordHelpers.GetRecordSize(record);
        // Counts the bytes left in the record after the fixed fields; for example, a 50-byte
        // record with 28 bytes consumed leaves 22 for the face name.
        int remainedLength = (int)(recordSize - (reader.GetPosition() - reader.GetOffset()));
        {
            createFont.LogFont.Facename = reader.ReadUtf8String(remainedLength);
            // Recomputed after the string read to find what, if anything, the name read left
            // unconsumed.
            var extraBytesLength = (int)(recordSize - (reader.GetPosition() - reader.GetOffset()));
            // Leftover bytes are kept only when there are more than two; two or fewer are left
            // unread here.
            if (extraBytesLength > 2)
            {
                createFont.ExtendedBytes = reader.ReadBytes(extraBytesLength);
            }
        }
    }

    public override void Write(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfCreateFontInDirect createFont = wmfObject as WmfCreateFontInDirect;
        if (createFont == null)
        {
            throw new ArgumentException(GetType().Name + " could support only " + typeof(WmfCreateRegion).Name +
                                        " but not: " + wmfObject.GetType().Name);
        }

        writer.WriteShort((short)createFont.LogFont.Height);
        writer.WriteShort((short)createFont.LogFont.Width);
        writer.WriteShort((short)createFont.LogFont.Escapement);
        writer.WriteShort((short)createFont.LogFont.Orientation);
        writer.WriteShort((short)createFont.LogFont.Weight);
        writer.WriteByte2((byte)createFont.LogFont.Italic);
        writer.WriteByte2((byte)createFont.LogFont.Underline);
        writer.WriteByte2((byte)createFont.LogFont.Strikeout);
        writer.WriteByte2((byte)createFont.LogFont.CharSet);
        writer.WriteByte2((byte)createFont.LogFont.OutPrecision);
        writer.WriteByte2((byte)createFont.LogFont.ClipPrecision);
        writer.WriteByte2((byte)createFont.LogFont.Quality);
        writer.WriteByte2(createFont.LogFont.PitchAndFamily.ByteData);

        writer.WriteNullTerminatedString(createFont.LogFont.Facename);

        // A null ExtendedBytes adds nothing after the face name.
        if (createFont.ExtendedBytes != null)
        {
            writer.WriteBytes(createFont.ExtendedBytes);
        }
    }
}
