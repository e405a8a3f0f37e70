/*
 * Writes binary records to the context's output stream. Each record starts with a 12-byte header:
 * a 16-bit type, 16-bit flags, a 32-bit total size and a 32-bit data size. Fixed-size records
 * write both sizes directly. The variable-length string record brackets its data with BeginRecord
 * and EndRecord, which write zero sizes first and later seek back to fill them in. The recordOpen
 * and recordStart fields carry that pending record between the two calls.
 */
#pragma warning disable
internal sealed class EmfPlusRecordWriter2
{
    /// <summary>
    /// Supplies both the writer and the output stream, so every record and every size patch goes
    /// through the same context.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly RenderContext4 context;
    
    /// <summary>
    /// Stream position of the open record's type field; EndRecord measures the record from here and
    /// patches the sizes at offsets 4 and 8.
    /// </summary>
    private long recordStart;
    
    /// <summary>
    /// True only between BeginRecord and EndRecord; it turns a repeated BeginRecord into a no-op
    /// and makes an unmatched EndRecord do nothing.
    /// </summary>
    private bool recordOpen;
    
    internal EmfPlusRecordWriter2(RenderContext4 renderContext)
    {
        context = renderContext;
    }
    
    public void WriteHeader()
    {
        // Total size 28 is the 12-byte header plus the 16 data bytes written after the two size
        // fields.
        GetWriter().WriteValue((short)16385);
        GetWriter().WriteValue((ushort)0);
        GetWriter().WriteValue(28);
        GetWriter().WriteValue(16);
        GetWriter().WriteMarker();
        GetWriter().WriteValue(1);
        // The scale values are cast to int, so any fraction is dropped: 96.7 becomes 96.
        GetWriter().WriteValue((int)context.GetScaleX());
        GetWriter().WriteValue((int)context.GetScaleY());
    }
    
    public void WriteEndOfFile()
    {
        GetWriter().WriteValue((short)16386);
        GetWriter().WriteValue((ushort)0);
        // A record with no data: the total size is just the 12-byte header and the data size is 0.
        GetWriter().WriteValue(12);
        GetWriter().WriteValue(0);
    }
    
    public void BeginRecord(RecordAction action, ushort flags)
    {
        // Only the first call opens a record; a call while one is open writes nothing, so records
        // cannot nest.
        if (!recordOpen)
        {
            recordOpen = true;
            recordStart = GetStream().Position;
            GetWriter().WriteValue((short)action);
            GetWriter().WriteValue(flags);
            // Placeholder total and data sizes, overwritten by EndRecord once the record's length
            // is known.
            GetWriter().WriteValue(0);
            GetWriter().WriteValue(0);
        }
    }

    public void EndRecord()
    {
        if (!recordOpen)
        {
            return;
        }
        recordOpen = false;
        // Sizes are measured up to the current end of the record. For a record begun at position
        // 100 and ended at 148, num is 48, so 48 goes to position 104 and 36 (48 minus the 12-byte
        // header) goes to 108.
        long position = GetStream().Position;
        int num = (int)(position - recordStart);
        // Patching works by moving the output stream's position, so the writer has to write
        // straight into that same stream.
        GetStream().Position = recordStart + 4;
        GetWriter().WriteValue(num);
        GetWriter().WriteValue(num - 12);
        // Restoring the end position makes later records append after this one instead of
        // overwriting it.
        GetStream().Position = position;
    }

    public void WriteBrushRecord(int objectId, int value)
    {
        GetWriter().WriteValue((short)16405);
        // The flags field is split: its low byte holds the object id, so ids above 255 wrap (300
        // becomes 44), and its high byte 128 sets the top flag bit.
        GetWriter().WriteValue((byte)objectId);
        GetWriter().WriteValue((byte)128);
        GetWriter().WriteValue(16);
        GetWriter().WriteValue(4);
        GetWriter().WriteValue(value);
    }
    
    public void WritePenRecord(int objectId, int value)
    {
        GetWriter().WriteValue((short)16404);
        GetWriter().WriteValue((byte)objectId);
        // Uses the same record type as WriteObjectRecordWithColor, but with a high flag byte of 0
        // and a plain int payload instead of a color.
        GetWriter().WriteValue((byte)0);
        GetWriter().WriteValue(16);
        GetWriter().WriteValue(4);
        GetWriter().WriteValue(value);
    }
    
    public void WriteObjectRecordWithColor(int objectId, ColorValue2 color)
    {
        GetWriter().WriteValue((short)16404);
        GetWriter().WriteValue((byte)objectId);
        GetWriter().WriteValue((byte)128);
        GetWriter().WriteValue(16);
        GetWriter().WriteValue(4);
        GetWriter().WriteValue(color);
    }
    
    public void WriteFloatRecord(NodeKindCode kind, float value)
    {
        GetWriter().WriteValue((short)16432);
        // The node kind goes in the low flag byte; the 4-byte float follows the 12-byte header,
        // for a total of 16.
        GetWriter().WriteValue((byte)kind);
        GetWriter().WriteValue((byte)0);
        GetWriter().WriteValue(16);
        GetWriter().WriteValue(4);
        GetWriter().WriteValue(value);
    }
    
    public void WriteIntRecord(int value)
    {
        // Both flag bytes are zero; WriteIntRecordAlt differs only in the record type.
        GetWriter().WriteValue((short)16421);
        GetWriter().WriteValue((short)0);
        GetWriter().WriteValue(16);
        GetWriter().WriteValue(4);
        GetWriter().WriteValue(value);
    }
    
    public void WriteIntRecordAlt(int value)
    {
        GetWriter().WriteValue((short)16422);
        GetWriter().WriteValue((short)0);
        GetWriter().WriteValue(16);
        GetWriter().WriteValue(4);
        GetWriter().WriteValue(value);
    }
    
    public void WriteTransformRecord(TransformMatrix matrix, System.Drawing.Drawing2D.MatrixOrder order)
    {
        GetWriter().WriteValue((short)16428);
        // The matrix order supplies the whole flags field, and the matrix fills the 24 data bytes.
        GetWriter().WriteValue(GetMatrixOrderFlags(order));
        GetWriter().WriteValue(36);
        GetWriter().WriteValue(24);
        GetWriter().WriteValue(matrix);
    }
    
    private static short GetMatrixOrderFlags(System.Drawing.Drawing2D.MatrixOrder order)
    {
        // Append maps to 8192 (bit 13); Prepend and any other value map to 0.
        return (short)((order != System.Drawing.Drawing2D.MatrixOrder.Append) ? 0 : 8192);
    }

    public void WriteCombineRecord(int objectId, System.Drawing.Drawing2D.CombineMode mode)
    {
        GetWriter().WriteValue((short)16435);
        GetWriter().WriteValue((byte)objectId);
        // The combine mode occupies the high flag byte above the object id; the record carries no
        // data.
        GetWriter().WriteValue((byte)mode);
        GetWriter().WriteValue(12);
        GetWriter().WriteValue(0);
    }
    
    public void WriteRectPairRecord(int objectId, System.Drawing.RectangleF destination, System.Drawing.RectangleF source)
    {
        GetWriter().WriteValue((short)16410);
        GetWriter().WriteValue((byte)objectId);
        GetWriter().WriteValue((byte)0);
        GetWriter().WriteValue(52);
        GetWriter().WriteValue(40);
        // The 40 data bytes are two 4-byte values followed by the destination and source
        // rectangles, 16 bytes each.
        GetWriter().WriteValue(uint.MaxValue);
        GetWriter().WriteValue(2);
        GetWriter().WriteValue(destination);
        GetWriter().WriteValue(source);
    }
    
    public void WriteStringRecord(int objectId, string text, ColorValue2 color, System.Drawing.PointF origin, int formatId)
    {
        // The object id stays in the low bits with bit 15 set, so id 3 gives flags 0x8003.
        ushort num = (ushort)((uint)objectId | 0x8000u);
        BeginRecord(RecordAction.DrawString, num);
        // UTF-16 little-endian bytes. The count written below is bytes.Length / 2, the number of
        // UTF-16 code units, so "Hi" gives 4 bytes and a count of 2.
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text);
        GetWriter().WriteValue(color);
        GetWriter().WriteValue(formatId);
        GetWriter().WriteValue(bytes.Length / 2);
        // The layout rectangle has zero width and height and is anchored at origin.
        GetWriter().WriteValue(new System.Drawing.RectangleF(origin, new System.Drawing.SizeF(0f, 0f)));
        GetWriter().WriteValue(bytes);
        // The padding lies inside the record, so EndRecord includes it in both sizes.
        GetWriter().WritePadding(bytes.Length);
        EndRecord();
    }
    
    public void WriteFlagRecord(TextRenderingHintCode hint)
    {
        GetWriter().WriteValue((short)16415);
        GetWriter().WriteValue((byte)hint);
        GetWriter().WriteValue((byte)0);
        GetWriter().WriteValue(12);
        GetWriter().WriteValue(0);
    }
    
    public void WriteShortFlagRecord(SmoothingModeCode mode)
    {
        GetWriter().WriteValue((short)16414);
        // The mode is shifted left one bit and bit 0 is set, so mode 2 gives flags 5.
        int num = ((int)mode << 1) + 1;
        GetWriter().WriteValue((short)num);
        GetWriter().WriteValue(12);
        GetWriter().WriteValue(0);
    }
    
    public void WriteByteRecordA(InterpolationModeCode mode)
    {
        GetWriter().WriteValue((short)16417);
        // The mode travels in the low flag byte, and the record has no data; WriteByteRecordB has
        // the same layout.
        GetWriter().WriteValue((byte)mode);
        GetWriter().WriteValue((byte)0);
        GetWriter().WriteValue(12);
        GetWriter().WriteValue(0);
    }
    
    public void WriteByteRecordB(PixelOffsetModeCode mode)
    {
        GetWriter().WriteValue((short)16418);
        GetWriter().WriteValue((byte)mode);
        GetWriter().WriteValue((byte)0);
        GetWriter().WriteValue(12);
        GetWriter().WriteValue(0);
    }
    
    public void WriteObjectRecord(ColorValue2 color)
    {
        GetWriter().WriteValue((short)16393);
        // Both flag bytes are zero, and the 4-byte color is the only data.
        GetWriter().WriteValue((short)0);
        GetWriter().WriteValue(16);
        GetWriter().WriteValue(4);
        GetWriter().WriteValue(color);
    }

    public void WriteScaleRecord(float scaleX, float scaleY, System.Drawing.Drawing2D.MatrixOrder order)
    {
        // Two 4-byte floats make up the 8 data bytes; the flags come from the matrix order, as in
        // WriteTransformRecord.
        GetWriter().WriteValue((short)16430);
        GetWriter().WriteValue(GetMatrixOrderFlags(order));
        GetWriter().WriteValue(20);
        GetWriter().WriteValue(8);
        GetWriter().WriteValue(scaleX);
        GetWriter().WriteValue(scaleY);
    }
    
    private BinaryRecordWriter GetWriter()
    {
        return context.GetFloatWriter();
    }
    
    private System.IO.Stream GetStream()
    {
        return context.GetOutput();
    }
}
