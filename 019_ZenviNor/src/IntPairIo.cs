/*
 * Reads and writes an IndexRange3 as two little-endian Int32 values, start first and then end.
 * Both methods must keep this order.
 */
using System.IO;

internal static class IntPairIo
{
    public static IndexRange3 ReadIntPair(BinaryReader handler)
    {
        IndexRange3 range = new IndexRange3();
        range.SetStartOffset(handler.ReadInt32());
        range.SetEndOffset(handler.ReadInt32());
        return range;
    }

    public static void WriteIntPair(IndexRange3 obj, BinaryWriter handler)
    {
        handler.Write(obj.GetStartOffset());
        handler.Write(obj.GetEndOffset());
    }
}
