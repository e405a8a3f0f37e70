/*
 * Recognizes a group chunk by a fixed marker value, then reads a big-endian child count and that
 * many children into a GroupNode2. Each child is first requested from ImageHandlerRegistry4 on the
 * raw stream. When that returns null, a four-byte big-endian integer is read and wrapped as an
 * unnamed IntegerPayloadRecord, so every counted slot gets exactly one child.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class GroupBlockReader : PsdDecoder
{
    public override bool CanRead(ZenviNor.StreamContainer stream)
    {
        return PsdDecoder.IsMatchAt(stream, 1868720672);
    }

    public override ContainerSegment Read(ZenviNor.StreamContainer stream)
    {
        GroupNode2 modifier = new GroupNode2(PsdDecoder.ReadExpectedChunk(stream, typeof(GroupNode2), 1868720672));
        int count = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4), 0);
        // A negative count is rejected as corrupt data; a count of zero yields a group with no
        // children.
        if (count < 0)
            throw new InvalidDataException();
        List<ContainerSegment> descriptors = new List<ContainerSegment>();
        for (int i = 0; i < count; i++)
        {
            ContainerSegment descriptor = ImageHandlerRegistry4.LoadImage(stream.Stream);

            if (descriptor == null)
            {
                int referenceCount = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4), 0);
                descriptor = new IntegerPayloadRecord(CadName.CreateDefault(), referenceCount);
            }

            descriptors.Add(descriptor);
        }

        modifier.SetChildren(descriptors.ToArray());
        return modifier;
    }
}
