/*
 * Writes the current record through writer, then the returned offset as an int. EmitWithTrailer
 * skips that int when the offset is 0 and then applies BuildOptions.All to the options.
 */
using System.Collections;

internal sealed class PatchWriter : RecordWriterBase
{
    internal override void EmitHeader(ArrayList records)
    {
        offset = writer.Write(record);
        writer.Write((int)offset);
    }

    internal override void EmitWithTrailer(DrawOptions options)
    {
        offset = writer.Write(record);
        if (offset != 0)
        {
            writer.Write((int)offset);
        }
        options.Apply(BuildOptions.All);
    }
}
