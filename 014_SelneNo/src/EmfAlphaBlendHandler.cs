/*
 * Reads and writes an EMF alpha-blend record: destination rectangle, blend function, source
 * origin, transform, background color and color usage, then a source bitmap located by four
 * integers (image offset and size, mask offset and size). Reading passes those four values to a
 * WmfDibRecord, which reads the bitmap relative to the record start. Writing gets them from
 * WmfDibRecord.GetBitmapLayout, writes them, then writes the bitmap. Both directions use the same
 * field order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

/// <summary>
/// EMF ALPHABLEND record handler
/// </summary>
internal sealed class EmfAlphaBlendHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads record from stream and creates appropriate record object
    /// </summary>
    /// <param name="record">The EmfRecord reference</param>
    /// <param name="reader">Binary reader</param>
    /// <param name="context">Context</param>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The reader is 8 bytes past the record start, just after the EMF record type and size,
        // and the bitmap offsets are measured from that start.
        long recordPos = reader.BaseStream.Position - 8;
        EmfAlphaBlend temp = new EmfAlphaBlend(record);
        temp.Bounds = RectangleIO.ReadRectangle(reader);
        temp.XDest = reader.ReadInt32();
        temp.YDest = reader.ReadInt32();
        temp.CxDest = reader.ReadInt32();
        temp.CyDest = reader.ReadInt32();
        temp.BlendFunction = new EmfBlendFunction(reader.ReadInt32());
        temp.XSrc = reader.ReadInt32();
        temp.YSrc = reader.ReadInt32();
        temp.XformSr = MatrixIO.ReadMatrix(reader);
        temp.BkSrcArgb32Color = ColorIO.ReadColor(reader);
        temp.UsageSrc = (SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors)reader.ReadInt32();
        // These four values are not stored on the record object; they only tell WmfDibRecord where
        // the image and mask lie within the record.
        int offImageBitmap = reader.ReadInt32();
        int cbBufferBitmap = reader.ReadInt32();
        int offMaskBitmap = reader.ReadInt32();
        int cbMaskStrm = reader.ReadInt32();
        temp.CxSrc = reader.ReadInt32();
        temp.CySrc = reader.ReadInt32();
        var casModifire = new WmfDibRecord(recordPos, temp.Size, offImageBitmap, cbBufferBitmap, offMaskBitmap, cbMaskStrm, (WmfColorUsageEnum)temp.UsageSrc);
        temp.SourceBitmap = casModifire.ReadBitmap(reader);
        record = temp;
        return true;
    }

    /// <summary>
    /// Writes a record to stream
    /// </summary>
    /// <param name="record">The Emf record to write</param>
    /// <param name="writer">Binary writer</param>
    /// <param name="context">Context</param>
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        var temp = record as EmfAlphaBlend;
        RectangleIO.WriteRectangle(writer, temp.Bounds);
        writer.Write(temp.XDest);
        writer.Write(temp.YDest);
        writer.Write(temp.CxDest);
        writer.Write(temp.CyDest);
        writer.Write(temp.BlendFunction.ToInt());
        writer.Write(temp.XSrc);
        writer.Write(temp.YSrc);
        MatrixIO.WriteMatrix(writer, temp.XformSr);
        writer.Write(temp.BkSrcArgb32Color);
        writer.Write((int)temp.UsageSrc);
        // The bitmap begins after the 8-byte header, the body written so far and the 24 bytes of
        // the six integers still to write (four layout values plus CxSrc and CySrc). If the body
        // starts at position 0, it has reached 76 here, so temp1 is 108.
        var temp1 = 8 + (int)writer.BaseStream.Position + 24;
        WmfDibRecord.GetBitmapLayout(temp1, temp.SourceBitmap, out int offImageBitmap, out int cbBufferBitmap, out int offMaskBitmap, out int cbMaskStrm);
        writer.Write(offImageBitmap);
        writer.Write(cbBufferBitmap);
        writer.Write(offMaskBitmap);
        writer.Write(cbMaskStrm);
        writer.Write(temp.CxSrc);
        writer.Write(temp.CySrc);
        // The bitmap is written right after CySrc, matching the offsets computed above.
        WmfDibRecord.WriteBitmap(writer, temp.SourceBitmap, offImageBitmap, offMaskBitmap);
    }
}
