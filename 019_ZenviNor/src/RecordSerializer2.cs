/*
 * Reads and writes a LinkState as two Int32 fields followed by optional data, whose layout
 * OptionalDataSerializer chooses from the first field.
 */
using System.IO;

internal sealed class RecordSerializer2
{
    #region Methods

    public static LinkState ReadRecord(int size, BinaryReader reader)
    {
        LinkState state = new LinkState();
        state.SetSource((EntityFlags)reader.ReadInt32());
        state.SetTarget((ContentInfo)reader.ReadInt32());
        // size counts the whole record, so the two Int32 values already read are subtracted: a
        // size of 20 leaves 12 bytes.
        int remaining = size - 8;
        state.SetFilter(OptionalDataSerializer.ReadOptionalData(state.GetSource(), remaining, reader));
        return state;
    }
    /// <summary>
    /// Writes no size, so the caller must supply it when the record is read back.
    /// </summary>
    public static void WriteRecord(LinkState state, BinaryWriter writer, ResourceHolder7 resources)
    {
        writer.Write((int)state.GetSource());
        writer.Write((int)state.GetTarget());
        OptionalDataSerializer.WriteOptionalData(state.GetFilter(), state.GetSource(), writer, resources);
    }

    #endregion Methods
}
