/*
 * Parses one CMX record per ReadRecord call. It skips header bytes, reads a type byte and a 16-bit
 * size, and reports the record's extent through SetOffset. It then dispatches on the type to a
 * reader that decodes a few fields and hands a spec or info object to the state's context. Types
 * not in the switch get only the SetOffset call. ReadBitmapFill depends on this order, because it
 * reads back the offset that ReadRecordSize set.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using System.Text;
using SelneNo;

internal sealed class CmxRecordReader2 : RecordHandler
{
    private int recordSize;

    public CmxRecordReader2() {}

    public override void ReadRecord(StreamFilterState state)
    {
        // The record start is taken to be 5 bytes before the current position; ReadRecordSize
        // measures the header from here.
        long length = state.GetStream().Position - 5;
        state.GetStream().Seek(3, System.IO.SeekOrigin.Current);
        CmxRecordType type = (CmxRecordType)state.GetReader().ReadByte();
        state.GetStream().Seek(8, System.IO.SeekOrigin.Current);
        ReadRecordSize(state, length);
        switch (type)
        {
            case CmxRecordType.Ellipse:

                ReadEllipse(state);
                break;

            case CmxRecordType.Group:

                ReadGroup(state);
                break;

            case CmxRecordType.EndObject:
                state.GetContext().FlushObject();
                break;

            case CmxRecordType.TextBlock:
                ReadTextBlock(state);
                break;

            case CmxRecordType.BitmapFill:
                ReadBitmapFill(state);
                break;

            case CmxRecordType.Transform:
                ReadTransform(state);
                break;

            case CmxRecordType.Image:
                ReadImage(state);
                break;

            case CmxRecordType.Padding:

                // Padding overrides the offset already set by ReadRecordSize with a fixed 16.
                SetOffset(16);
                break;
        }
    }

    private void ReadRecordSize(StreamFilterState state, long pos)
    {
        int size = state.GetReader().ReadInt16();
        recordSize = size;
        // count is the header length from the record start to just past the size field, plus 2. If
        // ReadRecord is entered at position P, pos is P - 5 and the stream is at P + 14 here, so
        // count = 21 and a stored size of 100 gives an offset of 121.
        long count = state.GetStream().Position - pos + 2;
        // A zero size is replaced by a fixed 20 instead of adding the header length.
        if (size == 0)
        {
            size = 20;
        }
        else
        {
            size += ((int)(count));
        }
        SetOffset(size);
    }

    private void ReadEllipse(StreamFilterState state)
    {
        PageInfo e = new PageInfo();
        state.GetStream().Seek(2, System.IO.SeekOrigin.Current);
        int len = state.GetReader().ReadInt32();
        e.SetName(state.GetReader().ReadFixedString(len));
        e.SetStartAngle(state.GetReader().ReadFloatValue());
        e.SetEndAngle(state.GetReader().ReadFloatValue());
        state.GetContext().AddEllipse(e);
    }

    private void ReadGroup(StreamFilterState state)
    {
        LayerInfo g = new LayerInfo();
        state.GetStream().Seek(2, System.IO.SeekOrigin.Current);
        int groupElementsCount = state.GetReader().ReadInt32();
        g.SetName(state.GetReader().ReadFixedString(groupElementsCount));
        state.GetStream().Seek(4, System.IO.SeekOrigin.Current);
        g.SetVisible(state.GetReader().ReadByte() == 1);
        state.GetContext().AddGroup(g);
    }

    private void ReadTextBlock(StreamFilterState state)
    {
        state.GetStream().Seek(2, System.IO.SeekOrigin.Current);
        int charsCount = ReadCount(state, 0, 2);
        var sy = new byte[charsCount * 2];
        // Each character is a 2-byte UTF-16 code unit followed by 2 skipped bytes, so n characters
        // take 4n bytes.
        for (int i = 0; i < charsCount; i++)
        {
            state.GetReader().Read(sy, i * 2, 2);
            state.GetStream().Seek(2, System.IO.SeekOrigin.Current);
        }
        // Later counts must be at least charsCount. Only charsCount entries are read, so any extra
        // slots keep their default (0, 0) point.
        var cb = new SelneNo.PointF[ReadCount(state, charsCount, 1)];
        for (int i = 0; i < charsCount; i++)
        {
            cb[i] = new SelneNo.PointF(state.GetReader().ReadFloatValue(), state.GetReader().ReadFloatValue());
        }
        state.GetStream().Seek(8, System.IO.SeekOrigin.Current);
        var cw = new SelneNo.PointF[ReadCount(state, charsCount, 1)];
        for (int i = 0; i < charsCount; i++)
        {
            cw[i] = new SelneNo.PointF(state.GetReader().ReadInt16(), state.GetReader().ReadInt16());
        }
        var cpos = new SelneNo.PointF[ReadCount(state, charsCount, 1)];
        for (int i = 0; i < charsCount; i++)
        {
            cpos[i] = new SelneNo.PointF(state.GetReader().ReadFloatValue(), state.GetReader().ReadFloatValue());
        }
        var text = Encoding.Unicode.GetString(sy);
        var tb = new CmxTextBlockSpec();
        tb.Font = FontDefaults.DefaultFont;
        tb.Text = text;
        tb.Matrix = new SelneNo.Matrix();
        tb.CharLocations = cb;
        state.GetContext().AddTextBlock(tb);
    }

    private static int ReadCount(StreamFilterState state, int minimum, int itemSize)
    {
        int count = state.GetReader().ReadInt32();
        long remaining = state.GetStream().Length - state.GetStream().Position;
        // Rejects a count below minimum or larger than the remaining bytes divided by itemSize.
        // With 10 bytes left and itemSize 2, the highest accepted count is 5.
        if (count < minimum || count > remaining / itemSize)
        {
            throw new ImageDataException();
        }
        return count;
    }

    private void ReadTransform(StreamFilterState state)
    {
        state.GetStream().Seek(109, System.IO.SeekOrigin.Current);
        var m = ReadMatrix(state);
        state.GetContext().FlushObject();
        state.GetContext().SetTransform(m);
    }

    private void ReadBitmapFill(StreamFilterState state)
    {
        // 123 is 21 header bytes plus a stored size of 102, so that record length selects the
        // shorter skip of 67 instead of 79.
        if (GetOffset() == 123)
        {
            state.GetStream().Seek(67, System.IO.SeekOrigin.Current);
        }
        else
        {
            state.GetStream().Seek(79, System.IO.SeekOrigin.Current);
        }
        var format = new TextFormat();
        format.SetWidth(state.GetReader().ReadInt32());
        format.SetHeight(state.GetReader().ReadInt32());
        format.SetResolution(state.GetReader().ReadFloatValue());
        state.GetContext().SetBitmapFill(format);
    }

    private void ReadImage(StreamFilterState state)
    {
        float x;
        float y;
        state.GetStream().Seek(27, System.IO.SeekOrigin.Current);
        byte entriesCount = state.GetReader().ReadByte();
        bool readNameInfo = true;

        if (entriesCount != 1)
        {
            // With more than one entry, the next 48 bytes are scanned for a byte equal to 1. If
            // none is found, the image falls back to position (0, 0) and the identity matrix.
            readNameInfo = SeekToEntry(state, 1, state.GetStream().Position + 48);
        }
        SelneNo.Matrix m = new SelneNo.Matrix(1, 0, 0, 1, 0, 0);
        if (readNameInfo)
        {
            x = state.GetReader().ReadFloatValue();
            // The second and third floats are read only to advance the stream; the first and
            // fourth become the bound box corner.
            state.GetReader().ReadFloatValue();
            state.GetReader().ReadFloatValue();
            y = state.GetReader().ReadFloatValue();
            state.GetStream().Seek(51, System.IO.SeekOrigin.Current);
            m = ReadMatrix(state);
        }
        else
        {
            x = y = 0;
        }
        var et = new CmxImageSpec()
        {
            BoundBox = new SelneNo.RectangleF(x, y, 0, 0),
            IsCmx3Image = true,
            Matrix = m
        };
        state.GetContext().FlushObject();
        state.GetContext().AddImage(et);
    }

    private SelneNo.Matrix ReadMatrix(StreamFilterState state)
    {
        state.GetReader().ReadByte();
        float m11 = ((float)(state.GetReader().ReadDouble()));

        var m12 = ((float)(state.GetReader().ReadDouble()));

        var m21 = state.GetReader().ScaleValue(((float)(state.GetReader().ReadDouble())));

        var m22 = ((float)(state.GetReader().ReadDouble()));

        var m31 = ((float)(state.GetReader().ReadDouble()));

        var m32 = state.GetReader().ScaleValue(((float)(state.GetReader().ReadDouble())));

        // Arguments are passed in the order m11, m22, m12, m31, m21, m32. m11 becomes 1 when m11
        // and m22 are both zero, and m31 becomes 1 when m31 and m12 are both zero, so six zero
        // doubles give (1, 0, 0, 1, ScaleValue(0), ScaleValue(0)).
        return new SelneNo.Matrix(m11 == 0 && m22 == 0 ? 1 : m11, m22, m12, m31 == 0 && m12 == 0 ? 1 : m31, m21, m32);
    }

    private bool SeekToEntry(StreamFilterState state, byte entriesCount, long endPosition)
    {
        while (state.GetStream().Position < endPosition)
        {
            // The matching byte is consumed, so on true the stream sits just past it; on false it
            // is at or beyond endPosition.
            if (state.GetReader().ReadByte() == entriesCount)
            {
                return true;
            }
        }
        return false;
    }
}
