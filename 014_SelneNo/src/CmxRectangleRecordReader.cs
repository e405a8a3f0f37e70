/*
 * Fills a DrawingState from the active reader of a NestedStreamContext. It reads either one fixed
 * sequence (outline block, then transform) or one numbered section at a time. The outline block
 * reads style and color. It then either skips 8 bytes and takes the scale from the context buffer,
 * or reads bounds and derives the scale from them. It always ends by skipping 4 bytes and reading
 * weight and flags.
 */
using System;
using System.IO;
using SelneNo;

internal sealed class CmxRectangleRecordReader : CmxRecordReader2, IRecordWriter<DrawingState>
{
    public void Write(NestedStreamContext context, DrawingState state)
    {
        ReadOutline(context, state);
        state.SetTransform(context.GetActiveWriter().bivm());
    }

    public void WriteWithHeader(NestedStreamContext context, DrawingState state, byte section, int size)
    {
        // Section 3 is accepted and reads nothing. Any section outside 1 to 4 throws with the
        // section number as the message, and size is never consulted.
        switch (section)
        {
            case 1:
                ReadOutline(context, state);
                break;
            case 2:
                state.SetTransform(context.GetActiveWriter().bivm());
                break;
            case 4:
                ReadScale(context, state);
                break;
            default:
                throw new NotSupportedException(section.ToString());
            case 3:
                break;
        }
    }

    public void WriteWithTag(NestedStreamContext context, DrawingState state, ushort tag) => context.GetOptions().BeginPage(state);

    private void ReadOutline(NestedStreamContext context, DrawingState state)
    {
        state.SetStyle(context.GetActiveWriter().ReadUInt16());
        state.SetColorValue(context.GetActiveWriter().ReadUInt32());
        if (context.GetActiveWriter().bive())
        {
            context.GetActiveStream().Seek(8, SeekOrigin.Current);
            state.SetScaleX(context.GetBuffer().zix().Width);
            state.SetScaleY(context.GetBuffer().zix().Height);
        }
        else
        {
            state.SetBounds(context.GetActiveWriter().bivj());
            // Abs keeps the scale positive for flipped bounds: a width of -20 gives a scale of 20.
            state.SetScaleX(Math.Abs(state.GetBounds().Width));
            state.SetScaleY(Math.Abs(state.GetBounds().Height));
            state.SetVisible(true);
        }

        context.GetActiveStream().Seek(4, SeekOrigin.Current);
        state.SetWeight(context.GetActiveWriter().ReadUInt16());
        state.SetFlags(context.GetActiveWriter().ReadUInt32());
    }

    private void ReadScale(NestedStreamContext context, DrawingState state)
    {
        state.SetScaleX(context.GetActiveWriter().bivk());
        state.SetScaleY(context.GetActiveWriter().bivk());
        state.SetVisible(false);
    }
}
