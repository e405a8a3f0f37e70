/*
 * Adds the start and end markers of an editable range to a DocumentBuilder3. Each method builds
 * its own EditableRangeInfo from builder.abfq() and writes nothing when info.ajax() is false.
 */
using ZenbeMex;

//-----------------------------------------------------------------------------------

internal static class EditableRangeBuilder
{
    internal static void WriteEditableRangeStart(DocumentBuilder3 builder)
    {
        EditableRangeInfo info = new EditableRangeInfo(builder.abfq());

        if (!info.ajax())
            return;

        EditableRangeStart start = new EditableRangeStart(builder.abfp(), info.ajal(), info.ajau(), info.ajav());
        start.ffaj(info.ajaw());

        // Both values are applied only when each is zero or more; if either is negative, neither
        // is set.
        if (info.ajar() >= 0 && info.ajas() >= 0)
        {
            start.ffan(info.ajar());
            start.ffar(info.ajas());
        }

        builder.davz(start);
    }

    internal static void WriteEditableRangeEnd(DocumentBuilder3 builder)
    {
        EditableRangeInfo info = new EditableRangeInfo(builder.abfq());

        if (!info.ajax())
            return;

        EditableRangeEnd end = new EditableRangeEnd(builder.abfp(), info.ajal());
        end.fezz(info.ajaw());

        builder.davz(end);
    }
}
