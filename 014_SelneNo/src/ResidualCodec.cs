// ReSharper disable once CheckNamespace
internal sealed class ResidualCodec
{
    #region Methods

    /// <summary>
    /// Rebuilds a table from a compressed buffer. An 8-byte header holds the entry count, followed
    /// by each entry's Run and Level bytes. For every value, a prediction from Run, curve and
    /// familyCount is corrected by a signed residual from the bit reader. The output keeps the
    /// first 8 input bytes, then for each entry writes Run, Level and dataArraySize bytes, padded
    /// with zeros.
    /// </summary>
    public static byte[] Reconstruct(WordTable curve, byte[] a, ushort dataArraySize, ushort familyCount)
    {
        BigEndianReader4 reader = new BigEndianReader4(a);
        reader.ReadUInt16();
        ushort num = reader.ReadUInt16();
        reader.ReadUInt32();
        var maps = new Coefficient[(int)num];
        for (int i = 0; i < (int)num; i++)
        {
            maps[i] = default(Coefficient);
            maps[i].Run = reader.ReadByte();
            maps[i].Level = reader.ReadByte();
        }

        BitReader rangeDecoder = new BitReader(a, true);
        rangeDecoder.aiqb(reader.GetPosition());
        // Entry size including the two leading bytes, rounded up to a multiple of 4: dataArraySize
        // 10 gives 15 & ~3 = 12.
        int alignedFamilySize = dataArraySize + 2 + 4 - 1 & ~(4 - 1);
        byte[] result = new byte[8 + maps.Length*alignedFamilySize];
        int ptr = 0;
        for (; ptr < 8; ptr++) result[ptr] = a[ptr];
        foreach (Coefficient map in maps)
        {
            result[ptr] = map.Run;
            result[ptr + 1] = map.Level;
            ptr += 2;
            for (int i = 0; i < dataArraySize; i++)
            {
                // Roughly Run * curve(i) / familyCount, rounded through the added halves. The byte
                // cast keeps the low 8 bits of prediction plus residual.
                int z0 = (int)(((64.0*map.Run*curve.GetValue(i) + familyCount/2.0)/familyCount + 32.0)/64.0);
                sbyte z1 = ReadSignedValue(rangeDecoder);
                result[i + ptr] = (byte)(z0 + z1);
            }

            ptr += alignedFamilySize - 2;
        }

        if (ptr != result.Length)
            throw new System.InvalidOperationException(StringTable.GetString(1523051794));
        return result;
    }

    /// <summary>
    /// Reads a unary code: it counts true bits until a false one, and a non-zero count is negated
    /// when the next bit is false. So true, true, false, false gives -2, and a single false gives
    /// 0.
    /// </summary>
    private static sbyte ReadSignedValue(BitReader a)
    {
        sbyte result = 0;
        while (a.aiqc()) result++;
        if (result != 0 && !a.aiqc()) result *= -1;
        return result;
    }

    #endregion

    #region Nested Types

    private struct Coefficient
    {
        #region Fields

        public byte Run;

        public byte Level;

        #endregion
    }
    #endregion
}
