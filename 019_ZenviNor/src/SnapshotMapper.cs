/*
 * Converts between DataChunk2 and ItemData. Offset maps to the first index, length to the second
 * index, and flags are copied as they are. A null input gives null in both directions.
 */
using ZenviNor;
using ZenviNor.Primitives;

internal static class SnapshotMapper
{
    public static ItemData ToSnapshot(DataChunk2 chunk)
    {
        if (chunk == null)
        {
            return null;
        }

        ItemData result = new ItemData();
        result.SetFirstIndex(chunk.GetOffset());
        result.SetFlags(chunk.GetFlags());
        result.SetSecondIndex(chunk.GetLength());
        if (chunk.GetPayload() != null)
        {
            // The payload is cloned, so the two objects hold separate byte arrays. A null payload
            // leaves the result's payload unset.
            result.SetPayload((byte[])chunk.GetPayload().Clone());
        }

        return result;
    }

    public static DataChunk2 FromSnapshot(ItemData item)
    {
        if (item == null)
        {
            return null;
        }

        DataChunk2 result = new DataChunk2();
        result.SetOffset(item.GetFirstIndex());
        result.SetFlags(item.GetFlags());
        result.SetLength(item.GetSecondIndex());
        if (item.GetPayload() != null)
        {
            // The same cloning applies in this direction, so a round trip yields equal but
            // separate arrays.
            result.SetPayload((byte[])item.GetPayload().Clone());
        }

        return result;
    }
}
