/*
 * Parses a big-endian record that must carry the LutBToA signature. Render remembers the record
 * start and reads the signature, which Reset checks, then a depth, two byte sizes, a skipped
 * 16-bit field and five offsets relative to that start. Each non-zero offset is followed by a seek
 * there and a read of its element: curves, twelve fixed-point values, a table, then curves again.
 * ReadCurves peeks at each entry's type without consuming it and accepts only plain or parametric
 * curves.
 */
using System;

internal class LutBToAType : ChannelSetBase
{
    public LutBToAType()
    {
    }

    public override void Render(BigEndianReader2 reader)
    {
        long start = reader.GetPosition();
        Source = (HeaderMagic)reader.ReadUInt32();
        // Throws RecordParseException when the signature is not LutBToA, before anything else is
        // read.
        Reset();
        Depth = reader.ReadUInt32();
        firstSize = reader.ReadByte();
        secondSize = reader.ReadByte();
        reader.ReadUInt16();

        uint[] offsets = reader.ReadUInt32Array(5);
        // A zero offset marks an absent element, which is skipped. Offsets count from the record
        // start, not from the current position, so an offset of 32 seeks to start + 32.
        if (offsets[0] != 0u)
        {
            reader.SetPosition(start + offsets[0]);
            ReadCurves(GetThirdChannels(), reader);
        }

        if (offsets[1] != 0u)
        {
            reader.SetPosition(start + offsets[1]);
            GetCurveData(reader.ReadFixed16(12));
        }

        if (offsets[2] != 0u)
        {
            reader.SetPosition(start + offsets[2]);
            ReadCurves(GetSecondChannels(), reader);
        }

        if (offsets[3] != 0u)
        {
            reader.SetPosition(start + offsets[3]);
            GetPrimaryTable(0, 0).tjq(reader);
        }

        if (offsets[4] != 0u)
        {
            reader.SetPosition(start + offsets[4]);
            ReadCurves(GetFirstChannels(), reader);
        }
    }

    protected override void Reset()
    {
        if (Source != HeaderMagic.LutBToA)
        {
            throw new RecordParseException();
        }
    }

    private static void ReadCurves(InvertibleCurve[] curves, BigEndianReader2 reader)
    {
        for (byte i = 0; i < curves.Length; i++)
        {
            long position = reader.GetPosition();
            HeaderMagic type = (HeaderMagic)reader.ReadUInt32();
            // Rewinds so that the created curve's own Render reads the type field again.
            reader.SetPosition(position);
            switch (type)
            {
                case HeaderMagic.Curve:
                case HeaderMagic.ParametricCurve:
                    break;
                default:
                    throw new NotSupportedException(StringTable.GetString(1522887037));
            }

            curves[i] = (InvertibleCurve)BlockCodec.Create(type);
            curves[i].Render(reader);
        }
    }
}
