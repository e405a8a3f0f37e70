/*
 * Reads and writes a point block: an int point count, an int array length, then the points in one
 * of two encodings chosen by bit 14 of the state.
 */
using System.IO;

internal sealed class DataBlockSerializer2 : HeaderCodec
{
    public override bool Read(ref CadEntityFlags flags, BinaryReader reader, DecoderTables3 tables)
    {
        PointsState state = new PointsState(flags);
        state.SetPointCount(reader.ReadInt32());
        // The stored length, not the point count, decides how many points are read.
        int length = reader.ReadInt32();
        if (state.GetBit14())
        {
            state.SetPoints(PointFStreams.ReadPoints(length, reader));
        }
        else
        {
            state.SetPoints(PointFIO.ReadPointFArray(length, reader));
        }

        // The by-ref flags are replaced with the new PointsState; Read returns true.
        flags = state;
        return true;
    }

    public override void Write(CadEntityFlags flags, BinaryWriter writer, ResourceHolder7 resources)
    {
        // The flags must be a PointsState; the length written is the actual array length.
        PointsState state = flags as PointsState;
        writer.Write(state.GetPointCount());
        writer.Write(state.GetPoints().Length);
        if (state.GetBit14())
        {
            PointFStreams.WritePoints(state.GetPoints(), writer);
        }
        else
        {
            PointFIO.WritePointFArray(state.GetPoints(), writer);
        }
    }
}
