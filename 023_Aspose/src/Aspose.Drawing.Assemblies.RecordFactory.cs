/*
 * Turns a raw byte buffer into a typed DataRecord. The kind is read with ByteConverter.jbm at
 * offset 0, and the switch maps each RecordKind to the class built from the buffer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

[Marker]
internal sealed class RecordFactory
{
    public RecordFactory()
    {
    }

    public DataRecord CreateRecord(byte[] data)
    {
        // The whole buffer, kind header included, is passed unchanged to the chosen record
        // constructor.
        switch ((RecordKind)ByteConverter.jbm(data, 0))
        {
            // Data and Padding both become RawRecord; Layer, Group, Mask and Overlay all become
            // Layer.
            case RecordKind.Data:
            case RecordKind.Padding:
                {
                    return new RawRecord(data);
                }
            case RecordKind.Layer:
            case RecordKind.Group:
            case RecordKind.Mask:
            case RecordKind.Overlay:
                {
                    return new Layer(data);
                }
            case RecordKind.Tag:
                {
                    return new TagRecord2(data);
                }
            case RecordKind.Image:
                {
                    return new ImageRecord(data);
                }
            case RecordKind.End:
                {
                    return new EndRecord(data);
                }
            default:
                {
                    // A kind with no case, including any number cast to RecordKind that matches no
                    // member, throws without a message.
                    throw new System.ArgumentOutOfRangeException();
                }
        }
    }
}
