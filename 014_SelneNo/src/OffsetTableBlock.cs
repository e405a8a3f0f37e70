/*
 * Parses a record whose parts are located by five offsets measured from the record's start.
 * ResetState checks the type tag and throws InvalidBoxException unless it is LutAToB, and then the
 * header fields and the offset array are read. Each nonzero offset seeks to its part and reads it,
 * so the parts may sit in any order in the data, while a zero offset leaves that part unread.
 */
using System;

internal class OffsetTableBlock : PixelProcessor2
{
    public override void ProcessRecord(BigEndianReader3 reader)
    {
        long start = reader.GetPosition();
        source = (BoxType3)reader.ReadUInt32();
        ResetState();
        offset = reader.ReadUInt32();
        inputChannels = reader.ReadByte();
        outputChannels = reader.ReadByte();
        reader.ReadUInt16();

        uint[] offsets = reader.ReadUInt32Array(5);
        if (offsets[0] != 0u)
        {
            reader.SetPosition(start + offsets[0]);
            ReadCurves(GetThirdBuffers(), reader);
        }

        if (offsets[1] != 0u)
        {
            reader.SetPosition(start + offsets[1]);
            GetColorMatrix(reader.ReadFixedPoint(12));
        }

        if (offsets[2] != 0u)
        {
            reader.SetPosition(start + offsets[2]);
            ReadCurves(GetSecondBuffers(), reader);
        }

        if (offsets[3] != 0u)
        {
            reader.SetPosition(start + offsets[3]);
            GetLookupTable(0, 0).Read(reader);
        }

        if (offsets[4] != 0u)
        {
            reader.SetPosition(start + offsets[4]);
            ReadCurves(GetFirstBuffers(), reader);
        }
    }

    protected override void ResetState()
    {
        if (source != BoxType3.LutAToB)
        {
            throw new InvalidBoxException();
        }
    }

    private static void ReadCurves(CurveSolver[] curves, BigEndianReader3 reader)
    {
        for (byte i = 0; i < curves.Length; i++)
        {
            // The type tag is peeked and the position rewound, so the created curve reads the
            // record starting from its own tag; only the two curve types are accepted.
            long position = reader.GetPosition();
            BoxType3 type = (BoxType3)reader.ReadUInt32();
            reader.SetPosition(position);
            if (type != BoxType3.Curve && type != BoxType3.ParametricCurve)
            {
                throw new NotSupportedException(StringDecoder.DecodeString(312488562));
            }

            curves[i] = (CurveSolver)ObjectRecord.Create(type);
            curves[i].ProcessRecord(reader);
        }
    }
}
