/*
 * Reads and writes a target-reference record as a style value followed by a 32-bit integer target.
 * Read and Write must keep these two fields in the same order.
 */
using System.IO;

internal sealed class CadObjectSerializer2 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 wrapper, BinaryReader reader, DecoderTables3 tables)
    {
        TargetReference reference = new TargetReference(wrapper);
        reference.SetStyle(ZgeIO.ReadZge(reader));
        reference.SetTarget((hoa)reader.ReadInt32());
        wrapper = reference;
        return true;
    }

    public override void Write(ImageWrapper2 wrapper, BinaryWriter writer, ResourceHolder7 resources)
    {
        // Write expects the TargetReference type that Read produces; with any other wrapper this
        // as-cast yields null.
        TargetReference reference = wrapper as TargetReference;

        ZgeIO.WriteZge(writer, reference.GetStyle());
        writer.Write((int)reference.GetTarget());
    }
}
