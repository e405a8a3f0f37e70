/*
 * Writes editable-range markup through the context's writer. a emits one block for the whole range
 * collection, and b and c emit start and end markers. Both markers carry a reference string from
 * BuildRangeReference, so a start and its end get the same reference. The reference is a prefix
 * plus the range id, written as two formatted bytes.
 */
using ZenbeMex;

internal static class M5a
{
    internal static void a(w6a context)
    {
        Q3a ranges = context.N();
        I5a writer = context.R();
        // An empty collection writes nothing at all, including the enclosing k() calls at both
        // ends.
        if (ranges.e() < 1)
        {
            return;
        }
        writer.k();
        writer.z(iEb.i(-612544947));
        for (int i = 0; i < ranges.e(); i++)
        {
            writer.p();
            writer.C(ranges[i]);
            writer.q();
        }
        writer.r();
        writer.k();
    }

    internal static void b(w6a context, ZenbeMex.EditableRangeStart rangeStart)
    {
        I5a writer = context.R();
        writer.p();
        writer.y(iEb.i(-612545104));
        writer.C(BuildRangeReference(context, rangeStart));
        if (rangeStart.w())
        {
            writer.E(iEb.i(-612580267), rangeStart.i());
            // The second value is written one-based, so j() of 0 is written as 1.
            writer.E(iEb.i(-612580283), rangeStart.j() + 1);
        }
        writer.q();
    }

    internal static void c(w6a context, ZenbeMex.EditableRangeEnd rangeEnd)
    {
        ZenbeMex.EditableRangeStart rangeStart = rangeEnd.EditableRangeStart;
        I5a writer = context.R();
        // An end with no linked start writes nothing.
        if (rangeStart != null)
        {
            writer.p();
            writer.y(iEb.i(-612545115));
            writer.C(BuildRangeReference(context, rangeStart));
            writer.q();
        }
    }

    private static string BuildRangeReference(w6a context, ZenbeMex.EditableRangeStart rangeStart)
    {
        string prefix;
        // The cast keeps only the low 16 bits of Id; FormatShort then writes the high byte before
        // the low byte.
        short id = (short)rangeStart.Id;
        string idText = FormatShort(id);
        if (VO.d(rangeStart.s()))
        {
            // The position in the context's range collection is made one-based, and the byte cast
            // keeps only its low 8 bits, so 256 becomes 0.
            int index = context.N().b(rangeStart.s()) + 1;
            string indexText = FormatByte((byte)index);
            prefix = indexText + iEb.i(-612473433);
        }
        else
        {
            prefix = x5a.x(rangeStart.u());
        }
        return prefix + iEb.i(-612545132) + idText + iEb.i(-612543805);
    }

    private static string FormatShort(short value)
    {
        return new string(VO.V((byte)(value >> 8))) + new string(VO.V((byte)value));
    }

    private static string FormatByte(byte value)
    {
        return new string(VO.V(value));
    }
}
