/// <summary>
/// Static helpers that move or write through a data stream's cursor, or through a cursor passed in
/// directly. Each returns false without acting when the stream, its cursor or the given cursor is
/// null. Moves then return true, and writes return the cursor's own write result.
/// </summary>
internal sealed class CursorHelpers
{
    internal static bool AdvanceStream(DataStream stream, int count)
    {
        if (stream?.Cursor() == null)
        {
            return false;
        }

        var cursor = stream.Cursor();
        // The move is relative to the current position and is not range-checked here, so a
        // negative count moves back.
        cursor.SetPosition(cursor.Position() + count);

        return true;
    }

    internal static bool AdvanceCursor(DataCursor cursor, int count)
    {
        if (cursor == null)
        {
            return false;
        }

        cursor.SetPosition(cursor.Position() + count);

        return true;
    }

    internal static bool WriteToStream(DataStream stream, DataSegment segment)
    {
        if (stream?.Cursor() == null)
        {
            return false;
        }

        return stream.Cursor().Write(segment);
    }

    internal static bool WriteToCursor(DataCursor cursor, DataSegment segment)
    {
        if (cursor == null)
        {
            return false;
        }

        return cursor.Write(segment);
    }

    internal static bool WriteSegment(DataStream stream, DataSegment segment, int count)
    {
        if (stream?.Cursor() == null)
        {
            return false;
        }

        // Refuses when mark plus count passes the current position; e.g. mark 10, count 5,
        // position 12 gives 15 > 12, so false.
        if (stream.Cursor().Mark() + count > stream.Cursor().Position())
        {
            return false;
        }

        var cursor = stream.Cursor();
        stream.Cursor().SetMark(count);

        return cursor.Write(segment, count);
    }
}
