/// <summary>
/// Reads a table of labelled entries. It steps back one byte, stores the next int plus 8 as this
/// record's position, and reads an entry count. Each entry carries an int16 start index and a
/// length-prefixed label followed by one byte. The two values are passed as a RenderState6 to the
/// options' bnau.
/// </summary>
internal sealed class FontTableReader : PositionedRecord
{
    public override void ApplyToTarget(NestedStreamContext context)
    {
        context.GetActiveStream().Seek(-1, System.IO.SeekOrigin.Current);
        this.SetPosition(context.GetActiveWriter().ReadInt32() + 8);

        var frame = context.GetActiveWriter().ReadInt32();
        // Reading stops when fewer than 17 bytes remain, the minimum before a label.
        for (int i = 0; i < frame && GetRemainingBytes(context) >= 17; i++)
        {
            context.GetActiveStream().Seek(4, System.IO.SeekOrigin.Current);
            context.GetActiveWriter().ReadInt32();
            var box = context.GetActiveWriter().ReadInt16();
            context.GetActiveStream().Seek(2, System.IO.SeekOrigin.Current);
            var length = context.GetActiveWriter().ReadInt32();
            // A negative length or one past the end of the stream ends the table instead of
            // reading out of range.
            if (length < 0 || length > GetRemainingBytes(context))
            {
                break;
            }

            var name = context.GetActiveWriter().bivn(length);
            context.GetActiveStream().Seek(1, System.IO.SeekOrigin.Current);

            RenderState6 state = new RenderState6();
            state.SetStartIndex(box);
            state.SetLabel(name);
            context.GetOptions().bnau(state);
        }
    }

    private static long GetRemainingBytes(NestedStreamContext context)
    {
        var stream = context.GetActiveStream();
        return stream.Length - stream.Position;
    }
}
