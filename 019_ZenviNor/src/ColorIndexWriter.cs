/*
 * Writes the host's per-vertex integer triplets to the output as an image block. WriteContent
 * first writes the vertex count and the maximum value as varints, then a format byte of 1. It then
 * picks one encoding for every component from that maximum: bytes, ushorts, varints or raw ints.
 * IsItemValid collects every index under a single entry. EncodeDeltas offers a sign-magnitude
 * delta stream passed to ResidualCoder.EncodeBlock.
 */
using System;

internal sealed class ColorIndexWriter : StyleDrawableBase
{
    public override BuildTarget CreateHeader()
    {
        return BuildTarget.Image;
    }

    protected override bool WriteContent()
    {
        int vertexCount = GetHost().GetVertexCount();
        ResidualCoder.WriteVarint(vertexCount, GetOutput());
        ResidualCoder.WriteVarint(GetHost().GetMaxValue(), GetOutput());
        GetOutput().Write((byte) 1);
        // A maximum below 256 fits in one byte per component, so a maximum of 200 costs 3 bytes
        // per vertex.
        if (GetHost().GetMaxValue() < 256)
        {
            int[] triplet = new int[3];
            for (int i = 0; i < vertexCount; i++)
            {
                GetHost().GetTriplet(i, triplet);
                GetOutput().Write((byte) triplet[0]);
                GetOutput().Write((byte) triplet[1]);
                GetOutput().Write((byte) triplet[2]);
            }
        }
        else if (GetHost().GetMaxValue() < 65536)
        {
            // This branch covers maximums from 256 to 65535, written as two-byte values.
            int[] triplet = new int[3];
            for (int j = 0; j < vertexCount; j++)
            {
                GetHost().GetTriplet(j, triplet);
                GetOutput().Write((ushort) triplet[0]);
                GetOutput().Write((ushort) triplet[1]);
                GetOutput().Write((ushort) triplet[2]);
            }
        }
        else if (GetHost().GetMaxValue() < 2097152)
        {
            // Maximums below 2^21 are written as varints for each component.
            int[] triplet = new int[3];
            for (int k = 0; k < vertexCount; k++)
            {
                GetHost().GetTriplet(k, triplet);
                ResidualCoder.WriteVarint(triplet[0], output);
                ResidualCoder.WriteVarint(triplet[1], output);
                ResidualCoder.WriteVarint(triplet[2], output);
            }
        }
        else
        {
            int[] triplet = new int[3];
            for (int l = 0; l < vertexCount; l++)
            {
                GetHost().GetTriplet(l, triplet);
                // Any larger maximum writes the whole triplet array in one call.
                GetOutput().Write(triplet);
            }
        }

        return true;
    }

    protected override bool IsItemValid(int index)
    {
        // Index 0 creates the single entry, using a RepeatLoopAction built from the source's
        // maximum value. Every later index is added to entry 0.
        if (index == 0)
        {
            AddEntry(new VertexStreamReader(new RepeatLoopAction(GetSource().GetMaxValue()), index));
        }
        else
        {
            GetEntry(0).AddIndex(index);
        }

        return true;
    }

    private bool EncodeDeltas()
    {
        int vertexCount = GetHost().GetVertexCount();
        IntView values = IntView.Allocate(3 * vertexCount);
        int previous = 0;
        int position = 0;
        int[] triplet = new int[3];

        // Triplets are flattened in vertex order, and previous carries across vertices, so the
        // first component of a vertex is measured against the last component of the one before.
        for (int i = 0; i < vertexCount; i++)
        {
            GetHost().GetTriplet(i, triplet);

            for (int j = 0; j < 3; j++)
            {
                int current = triplet[j];
                int delta = current - previous;
                // The magnitude is shifted left and the low bit holds the sign. For example, 10
                // followed by 7 gives a delta of -3, encoded as (3<<1)|1 = 7. Then 7 followed by
                // 12 gives a delta of 5, encoded as 10.
                int encoded = (Math.Abs(delta) << 1) | ((delta < 0) ? 1 : 0);
                values[position++] = encoded;
                previous = current;
            }
        }

        ResidualCoder.EncodeBlock(values, values.GetLength(), 1, null, GetOutput());
        return true;
    }
}
