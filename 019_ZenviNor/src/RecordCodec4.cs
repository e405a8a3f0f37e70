/*
 * Reads and writes an EntityState as four 32-bit integers in a fixed order: tag, index, count,
 * level. Both methods must keep this order for a record to round-trip.
 */
using System.IO;

internal sealed class RecordCodec4
{
  public static EntityState ReadRecord(BinaryReader reader)
  {
    EntityState state = new EntityState();
    state.SetTag((ImageFormatKind) reader.ReadInt32());
    state.SetIndex(reader.ReadInt32());
    state.SetCount(reader.ReadInt32());
    state.SetLevel(reader.ReadInt32());
    return state;
  }

  public static void WriteRecord(BinaryWriter writer, EntityState state)
  {
    writer.Write((int) state.GetTag());
    writer.Write(state.GetIndex());
    writer.Write(state.GetCount());
    writer.Write(state.GetLevel());
  }
}
