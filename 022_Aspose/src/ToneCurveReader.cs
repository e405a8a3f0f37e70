/*
 * Reads a signed curve block from a big-endian stream and applies its table tbq to pixel values.
 * ReadFrom must run before ApplyCurve, because it fills the signature, a second header word and
 * the table. An empty table returns the input unchanged, a single entry is used as an exponent,
 * and a longer table is sampled with linear interpolation.
 */
using System;

internal sealed class ToneCurveReader : BlockEntry
{
    public ToneCurveReader()
    {
    }

    public override void ReadFrom(BigEndianReader3 reader)
    {
        base.acgx = (ChunkType2)(int)reader.ReadUInt32BigEndian();
        ValidateSignature();

        base.acgy = reader.ReadUInt32BigEndian();
        uint count = reader.ReadUInt32BigEndian();
        // Rejects a count whose ushort byte size would exceed int.MaxValue, before the count is
        // cast to int.
        if (count > int.MaxValue / sizeof(ushort))
        {
            throw new CodecException5();
        }

        base.tbq = reader.ReadNormalizedUInt16s((int)count);
    }

    public override float ApplyCurve(float sourcePixelValue)
    {
        sourcePixelValue = ColorMath3.inr(sourcePixelValue);

        if (tbq.Length == 0)
        {
            return sourcePixelValue;
        }

        if (tbq.Length == 1)
        {
            // The single entry is scaled by 65535/256 to give the exponent. For example, an entry
            // of 256/65535 gives exponent 1 and leaves the value unchanged.
            return (float)Math.Pow(sourcePixelValue, (float)(tbq[0] * 65535.0 / 256.0));
        }
        else
        {
            int position;
            var maxIndex = tbq.Length - 1;
            // With 5 entries and an input of 0.3, realIndex is 1.2, so the result is tbq[1] + 0.2
            // * (tbq[2] - tbq[1]), capped at 1. An input of 1.0 lands on maxIndex and takes the
            // else branch.
            var realIndex = sourcePixelValue * maxIndex;
            position = (int) realIndex;

            if (position != maxIndex)
            {
                var distance = (sourcePixelValue * maxIndex) - position;
                float first = tbq[position];
                float second = first + ((tbq[position + 1] - first) * distance);
                if (second > 1.0f)
                {
                    second = 1.0f;
                }

                return second;
            }
            else
            {
                return tbq[position];
            }
        }
    }

    public override bool IsIdentity()
    {
        if (tbs().Length == 0)
        {
            return true;
        }
        else if (tbs().Length == 1)
        {
            return ColorMath3.inq(tbq[0] * 65535f / 256);
        }
        else
        {
            int maxIndex = tbq.Length - 1;
            for (int i = 0; i < tbq.Length; i++)
            {
                if (Math.Abs(tbq[i] - (float)i / (float)maxIndex) > 0.0000001f)
                {
                    return false;
                }
            }

            return true;
        }
    }

    protected override void ValidateSignature()
    {
        if (acgx != ChunkType2.Curv)
        {
            throw new CodecException5();
        }
    }
}
