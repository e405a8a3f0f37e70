/*
 * Probe reads the first eight bytes as two big-endian 32-bit values and checks them against one
 * fixed pair; it leaves the stream advanced, and fewer than eight bytes read gives false. Open
 * skips that header, reads a length and a 16-bit kind, and builds the record type the kind
 * selects.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class HeaderReader22 : IStreamProbe
{
    public bool Probe(ZenviNor.StreamContainer stream, int left)
    {
        int v = default;
        bool result = false;
        byte[] array = new byte[8];
        if (stream.Read(array) == 8)
        {
            int num = BigEndianConverter.ReadInt32BigEndian(array, 0);
            int num2 = BigEndianConverter.ReadInt32BigEndian(array, 4);
            v = num2;
            if (num != 0x3842494D)
            {
                result = false;
            }
            else
            {
                result = (0x7068666C == v);
            }
        }
        return result;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int left)
    {
        stream.Seek(8L, ZenviNor.SeekOrigin.Begin);

        int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
        long position = stream.Position;
        // The length must fit in the rest of the stream, else EndOfStreamException is thrown.
        if (num < 0 || num > stream.Length - position)
        {
            throw new System.IO.EndOfStreamException();
        }
        short num2 = BigEndianConverter.ReadInt16BigEndian(PsdStreamHelper.ReadExactBytes(stream, 2L), 0);
        // Rewinding to just after the length makes the kind part of the bytes handed to the
        // record: length 16 and kind 3 give a LabColorEntry over 16 bytes that begin with the
        // kind.
        stream.Seek(position, ZenviNor.SeekOrigin.Begin);
        byte[] bytes = PsdStreamHelper.ReadExactBytes(stream, num);
        ColoredObjectBase result = null;
        switch (num2)
        {
            case 2:
                result = new CalibrationRecord(bytes);
                break;
            case 3:
                result = new LabColorEntry(bytes);
                break;
            default:
                throw new System.NotSupportedException(ResourceStrings2.GetString(-923785244));
        }

        return result;
    }
}
