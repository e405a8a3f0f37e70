/*
 * Serialises drawing commands as binary metafile records onto the context's stream, using the
 * context's primitive writer. Every record starts with a 12-byte header: a 16-bit type, 16-bit
 * flags, a 32-bit total size and a 32-bit payload size. Fixed-size records write those sizes as
 * constants. The variable-length text record instead uses BeginRecord and EndRecord, which share
 * recordStart and recordOpen to reserve the size fields and patch them afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

internal sealed class EmfRecordWriter
{
    [Index]
    private readonly IMetafileContext context;
    private long recordStart;
    private bool recordOpen;

    internal EmfRecordWriter(IMetafileContext context)
    {
        this.context = context;
    }

    public void WriteHeader()
    {
        // The total size of 28 is the 12-byte record header plus 16 payload bytes. The payload
        // holds the signature, the value 1, and the context's width and height truncated to int.
        GetWriter().Write((short)0x4001);
        GetWriter().Write((ushort)0);
        GetWriter().Write(28);
        GetWriter().Write(16);
        GetWriter().WriteSignature();
        GetWriter().Write(1);
        GetWriter().Write((int)context.GetWidth());
        GetWriter().Write((int)context.GetHeight());
    }

    public void WriteFooter()
    {
        GetWriter().Write((short)0x4002);
        GetWriter().Write((ushort)0);
        // The closing record is header only: 12 bytes in total and no payload.
        GetWriter().Write(12);
        GetWriter().Write(0);
    }

    public void BeginRecord(EmfRecordType type, ushort flags)
    {
        // A second BeginRecord while one is open is ignored, so records never nest and recordStart
        // keeps the first position.
        if (recordOpen)
        {
            return;
        }
        recordOpen = true;
        recordStart = GetStream().Position;
        GetWriter().Write((short)type);
        GetWriter().Write(flags);
        // Both size fields are written as zero placeholders and back-patched by EndRecord, so the
        // stream must be seekable.
        GetWriter().Write(0);
        GetWriter().Write(0);
    }

    public void EndRecord()
    {
        // Without an open record, nothing is written.
        if (!recordOpen)
        {
            return;
        }
        recordOpen = false;
        long end = GetStream().Position;
        int size = (int)(end - recordStart);
        // Offset 4 skips the 2-byte type and the 2-byte flags. A record started at 100 and ending
        // at 148 gets a total size of 48 and a payload size of 36; the position then returns to
        // 148 so later writes append.
        GetStream().Position = recordStart + 4L;
        GetWriter().Write(size);
        GetWriter().Write(size - 12);
        GetStream().Position = end;
    }

    public void WriteBrushRecord(int objectId, int brushId)
    {
        // Fixed-size records write their sizes directly: 12 header bytes plus a 4-byte id give 16
        // total and 4 payload. The object id fills the low flag byte, so only its low 8 bits
        // survive.
        GetWriter().Write((short)0x4015);
        GetWriter().Write((byte)objectId);
        GetWriter().Write((byte)0x80);
        GetWriter().Write(16);
        GetWriter().Write(4);
        GetWriter().Write(brushId);
    }

    public void WritePenRecord(int objectId, int penId)
    {
        GetWriter().Write((short)0x4014);
        GetWriter().Write((byte)objectId);
        GetWriter().Write((byte)0);
        GetWriter().Write(16);
        GetWriter().Write(4);
        GetWriter().Write(penId);
    }

    public void WritePenObjectRecord(int objectId, ArgbColor3 color)
    {
        GetWriter().Write((short)0x4014);
        GetWriter().Write((byte)objectId);
        GetWriter().Write((byte)0x80);
        GetWriter().Write(16);
        GetWriter().Write(4);
        // The declared 4-byte payload holds only if WriteTag writes exactly four bytes for the
        // color.
        GetWriter().WriteTag(color);
    }

    public void WriteStrokeWidthRecord(ArgbColor2 objectId, float width)
    {
        GetWriter().Write((short)0x4030);
        GetWriter().Write((byte)(int)objectId);
        GetWriter().Write((byte)0);
        GetWriter().Write(16);
        GetWriter().Write(4);
        GetWriter().Write(width);
    }

    public void WriteModeRecord(int mode)
    {
        GetWriter().Write((short)0x4025);
        GetWriter().Write((short)0);
        GetWriter().Write(16);
        GetWriter().Write(4);
        GetWriter().Write(mode);
    }

    public void WriteAltModeRecord(int mode)
    {
        GetWriter().Write((short)0x4026);
        GetWriter().Write((short)0);
        GetWriter().Write(16);
        GetWriter().Write(4);
        GetWriter().Write(mode);
    }

    public void WriteTransformRecord(TransformMatrix matrix, MatrixOrder order)
    {
        GetWriter().Write((short)0x402C);
        GetWriter().Write(GetOrderFlags(order));
        // The total of 36 is the 12-byte header plus the 24-byte matrix payload from
        // WriteTransform.
        GetWriter().Write(36);
        GetWriter().Write(24);
        GetWriter().WriteTransform(matrix);
    }

    private static short GetOrderFlags(MatrixOrder order)
    {
        // MatrixOrder.Append sets bit 0x2000 of the flags word; Prepend leaves it clear.
        int flags = order == MatrixOrder.Append ? 0x2000 : 0;
        return (short)flags;
    }

    public void WriteClipRecord(int objectId, CombineMode combineMode)
    {
        GetWriter().Write((short)0x4033);
        GetWriter().Write((byte)objectId);
        GetWriter().Write((byte)combineMode);
        GetWriter().Write(12);
        GetWriter().Write(0);
    }

    public void WriteRectRecord(int objectId, RectangleF destination, RectangleF source)
    {
        GetWriter().Write((short)0x401A);
        GetWriter().Write((byte)objectId);
        GetWriter().Write((byte)0);
        // The total of 52 is the 12-byte header plus a 40-byte payload: a 4-byte all-ones value,
        // the value 2, and two 16-byte rectangles.
        GetWriter().Write(52);
        GetWriter().Write(40);
        GetWriter().Write(uint.MaxValue);
        GetWriter().Write(2);
        GetWriter().WriteRectangle(destination);
        GetWriter().WriteRectangle(source);
    }

    public void WriteDrawStringRecord(int fontId, string text, ArgbColor3 color, PointF location, int formatId)
    {
        // The font id shares the flags word with bit 0x8000, which is always set, so font 5 gives
        // 0x8005.
        ushort flags = (ushort)fontId;
        flags |= 0x8000;
        BeginRecord(EmfRecordType.DrawString, flags);
        byte[] bytes = Encoding.Unicode.GetBytes(text);
        GetWriter().WriteTag(color);
        GetWriter().Write(formatId);
        // The count is in UTF-16 code units, which is half the byte length: "Hi" is 4 bytes and
        // gives a count of 2. The padding after the bytes is included in the size EndRecord
        // computes.
        GetWriter().Write(bytes.Length / 2);
        GetWriter().WriteRectangle(new RectangleF(location, new SizeF(0f, 0f)));
        GetWriter().WriteBytes(bytes);
        GetWriter().WriteAlignmentPadding(bytes.Length);
        EndRecord();
    }

    public void WriteStockObjectSelection(StockObjectKind kind)
    {
        GetWriter().Write((short)0x401F);
        GetWriter().Write((byte)kind);
        GetWriter().Write((byte)0);
        GetWriter().Write(12);
        GetWriter().Write(0);
    }

    public void WriteSelectStockObject(StockObject stockObject)
    {
        GetWriter().Write((short)0x401E);
        // The stock object value is shifted left one bit and the low bit is always set, so value 3
        // gives flags 7.
        int flags = ((int)stockObject << 1) + 1;
        GetWriter().Write((short)flags);
        GetWriter().Write(12);
        GetWriter().Write(0);
    }

    public void WriteTextAlignment(TextAlignMode mode)
    {
        GetWriter().Write((short)0x4021);
        GetWriter().Write((byte)mode);
        GetWriter().Write((byte)0);
        GetWriter().Write(12);
        GetWriter().Write(0);
    }

    public void WritePolyFillMode(PolyFillMode mode)
    {
        GetWriter().Write((short)0x4022);
        GetWriter().Write((byte)mode);
        GetWriter().Write((byte)0);
        GetWriter().Write(12);
        GetWriter().Write(0);
    }

    public void WriteObjectRecord(ArgbColor3 color)
    {
        GetWriter().Write((short)0x4009);
        GetWriter().Write((short)0);
        GetWriter().Write(16);
        GetWriter().Write(4);
        GetWriter().WriteTag(color);
    }

    public void WriteWorldTransform(float dx, float dy, MatrixOrder order)
    {
        GetWriter().Write((short)0x402E);
        GetWriter().Write(GetOrderFlags(order));
        GetWriter().Write(20);
        GetWriter().Write(8);
        GetWriter().Write(dx);
        GetWriter().Write(dy);
    }

    private BinaryPayloadWriter2 GetWriter()
    {
        return context.GetPrimitiveWriter();
    }

    private Stream GetStream()
    {
        return context.GetStream();
    }
}
