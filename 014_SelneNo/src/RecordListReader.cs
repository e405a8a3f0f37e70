/*
 * Parses a counted list from the active stream and appends one RenderState6 per entry to the
 * context options. Each entry is laid out as 4 skipped bytes, an ignored Int32, the start index,
 * the label length and label, 1 skipped byte, the end index, 1 skipped byte and 11 flag bytes.
 */
using System.IO;

internal sealed class RecordListReader : PositionedRecord
{
    public override void ApplyToTarget(NestedStreamContext context)
    {
        // Steps back one byte so the Int32 header begins at the byte the caller already consumed;
        // the stored position is that value plus 8.
        context.GetActiveStream().Seek(-1L, SeekOrigin.Current);
        SetPosition(context.GetActiveWriter().ReadInt32() + 8);
        int count = context.GetActiveWriter().ReadInt16();
        context.GetActiveStream().Seek(2L, SeekOrigin.Current);
        for (int i = 0; i < count; i++)
        {
            context.GetActiveStream().Seek(4L, SeekOrigin.Current);
            context.GetActiveWriter().ReadInt32();
            int startIndex = context.GetActiveWriter().ReadInt32();
            int labelLength = context.GetActiveWriter().ReadInt32();
            string label = context.GetActiveWriter().ReadFixedString(labelLength);
            context.GetActiveStream().Seek(1L, SeekOrigin.Current);
            int endIndex = context.GetActiveWriter().ReadInt32();
            context.GetActiveStream().Seek(1L, SeekOrigin.Current);
            byte[] flags = context.GetActiveWriter().ReadBytes(11);
            // Depth is flag byte 3 times 100, so 3 gives 300, and an entry is enabled when flag
            // byte 8 is 9 or more.
            int depth = flags[3] * 100;
            bool enabled = flags[8] >= 9;

            RenderState6 state = new RenderState6();
            state.SetStartIndex(startIndex);
            state.SetLabel(label);
            state.SetEndIndex(endIndex);
            state.SetDepth(depth);
            state.SetEnabled(enabled);
            context.GetOptions().Add(state);
        }
    }
}
