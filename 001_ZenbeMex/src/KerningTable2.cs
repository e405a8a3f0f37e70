internal sealed partial class KerningTable2
{
    private ushort axisCount;
    private FuzzySetTriple[] axisSets;
    private KerningPairTable[] pairTables;

    private KerningTable2()
    {
    }

    /// <summary>
    /// Reads from the stream's current position, and every offset is relative to that start.
    /// Returns null unless the leading version is 1.
    /// </summary>
    public static KerningTable2 Read(EndianBinaryReader b)
    {
        KerningTable2 dat = new KerningTable2();
        long basePos = b.BaseStream.Position;

        int version = b.ReadUInt16();
        if (version != 1)
            return null;

        // packetSize is the distance from the start to the axis data after the offset list. An
        // offset of 0 marks an absent table, which is left null in pairTables.
        uint packetSize = b.ReadUInt32();
        ushort packetsCount = b.ReadUInt16();
        uint[] offsets = new uint[packetsCount];
        for (int i = 0; i < packetsCount; i++)
        {
            offsets[i] = b.ReadUInt32();
        }

        b.BaseStream.Position = basePos + packetSize;

        dat.axisCount = b.ReadUInt16();
        ushort branchesCount = b.ReadUInt16();
        dat.axisSets = new FuzzySetTriple[branchesCount];
        for (int branchIdx = 0; branchIdx < branchesCount; branchIdx++)
        {
            dat.axisSets[branchIdx] = FuzzySetTriple.CreateRandom(b, dat.axisCount);
        }

        dat.pairTables = new KerningPairTable[packetsCount];
        for (int k = 0; k < packetsCount; k++)
        {
            uint offset = offsets[k];
            if (offset == 0)
            {
                continue;
            }

            b.BaseStream.Position = basePos + offset;
            dat.pairTables[k] = KerningPairTable.dnvg(b);
        }

        return dat;
    }

    /// <summary>
    /// Returns 0 in several cases: either index is 0xFFFF, GetSecondItems length differs from
    /// axisCount, subobjectIdx is past pairTables, the table is absent, or objectIdx reaches the
    /// table's dnvg() count. Otherwise it sums beta * value over the axis sets, skipping sets whose
    /// beta MathUtil.efpr flags or where dnvg(branch, object) is false. For example, betas 0.5 and
    /// 1 with values 4 and -2 give 0.
    /// </summary>
    public double ComputeKerning(ushort objectIdx, ushort subobjectIdx, GlyphOptions generator)
    {
        if (subobjectIdx == ushort.MaxValue || objectIdx == ushort.MaxValue)
        {
            return 0;
        }

        if (axisCount != generator.GetSecondItems().Length)
        {
            return 0;
        }

        if (subobjectIdx >= pairTables.Length)
        {
            return 0;
        }

        var packet = pairTables[subobjectIdx];
        if (packet == null)
        {
            return 0;
        }

        if (objectIdx >= packet.dnvg())
        {
            return 0;
        }

        double noiseAmplitude = 0;
        for (int branchIdx = 0; branchIdx < axisSets.Length; branchIdx++)
        {
            double beta = axisSets[branchIdx].Membership(generator);
            if (MathUtil.efpr(beta))
            {
                continue;
            }

            if (!packet.dnvg(branchIdx, objectIdx))
            {
                continue;
            }

            var result = packet.dnvh(branchIdx, objectIdx);
            var contribution = beta * result;
            noiseAmplitude += contribution;
        }

        return noiseAmplitude;
    }

    private sealed class KerningClassTable
    {
        private int[] values;
    }

    private sealed partial class KerningPairTable
    {
        private ushort[] indices;
        private KerningClassTable[] classTables;
    }
}
