/*
 * Writes one record: the shared header, then the owner's brush, the layout as uint, scale,
 * rotation and flags taken from a layout state built on the object, then each text item. The
 * position before the header goes to every item writer; the method always returns true.
 */
using System.IO;

internal sealed class FrameSequenceWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey obj, BinaryWriter writer)
    {
        long position = writer.BaseStream.Position;
        BinaryPayloadWriter.WriteHeader(obj, writer);
        LayoutState2 layoutState = new LayoutState2(obj);
        new BrushWriter2().WriteTo(writer, layoutState.GetOwner());
        writer.Write((uint)layoutState.GetLayout());
        writer.Write(layoutState.GetScale());
        writer.Write(layoutState.GetRotation());
        writer.Write(layoutState.GetFlags());
        foreach (TextRecord2 dataItem in layoutState.GetItems())
        {
            new PackedDataWriter(position, false).WriteBinary(writer, dataItem);
        }

        return true;
    }
}
