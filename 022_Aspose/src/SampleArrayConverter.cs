#region Namespaces

using System;

#endregion

/// <summary>
/// Converts raw sample bytes into numbers; the caller must size returnData to at least
/// numberOfUnits and data to numberOfUnits times the unit size.
/// </summary>
internal sealed class SampleArrayConverter
{
    #region Methods

    /// <summary>
    /// Reads samples of the given format into a float array.
    /// </summary>
    /// <param name="type">The sample format.</param>
    /// <param name="data">The source data.</param>
    /// <param name="returnData">The return data.</param>
    /// <param name="numberOfUnits">The number of units.</param>
    public static void ReadSamples(SampleFormat2 type, byte[] data, ref float[] returnData, uint numberOfUnits)
    {
        // Unknown formats return without writing, so returnData keeps its previous contents.
        switch (type)
        {
            default:
                return;
            case SampleFormat2.Unsigned:
                ReadUInt16s(data, ref returnData, numberOfUnits);
                break;
            case SampleFormat2.Signed:
                // Signed samples are read through the 4-byte unsigned path.
                ReadUInt32s(data, ref returnData, numberOfUnits);
                break;
            case SampleFormat2.Single:
                ReadSingles(data, ref returnData, numberOfUnits);
                break;
            case SampleFormat2.Double:
                ReadDoubles(data, ref returnData, numberOfUnits);
                break;
        }
    }

    /// <summary>
    /// Reads samples of the given format into an integer array.
    /// </summary>
    /// <param name="type">The sample format.</param>
    /// <param name="data">The source data.</param>
    /// <param name="returnData">The return data.</param>
    /// <param name="numberOfUnits">The number of units.</param>
    public static void ReadSamples(SampleFormat2 type, byte[] data, ref int[] returnData, uint numberOfUnits)
    {
        switch (type)
        {
            default:
                return;
            case SampleFormat2.Unsigned:
                ReadUInt16s(data, ref returnData, numberOfUnits);
                break;
            case SampleFormat2.Signed:
                ReadUInt32s(data, ref returnData, numberOfUnits);
                break;
            case SampleFormat2.Single:
                ReadSingles(data, ref returnData, numberOfUnits);
                break;
            case SampleFormat2.Double:
                ReadDoubles(data, ref returnData, numberOfUnits);
                break;
        }
    }

    /// <summary>
    /// Reads the units as singles.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="returnData">The return data.</param>
    /// <param name="numberOfUnits">The number of units.</param>
    private static void ReadSingles(byte[] data, ref float[] returnData, uint numberOfUnits)
    {
        float value = 0;
        uint offset = 0;

        for (uint index = 0; index < numberOfUnits; index++)
        {
            ByteReader.ReadSingle(data, offset, ref value);
            offset += 4;
            returnData[index] = value;
        }
    }

    private static void ReadSingles(byte[] data, ref int[] returnData, uint numberOfUnits)
    {
        float value = 0;
        uint offset = 0;

        for (uint index = 0; index < numberOfUnits; index++)
        {
            ByteReader.ReadSingle(data, offset, ref value);
            offset += 4;
            // Convert.ToInt32 rounds to the nearest integer, halves to even, so 2.5 becomes 2, and
            // it throws OverflowException outside the Int32 range.
            returnData[index] = Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// Reads the units as doubles.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="returnData">The return data.</param>
    /// <param name="numberOfUnits">The number of units.</param>
    private static void ReadDoubles(byte[] data, ref float[] returnData, uint numberOfUnits)
    {
        double value = 0;
        uint offset = 0;

        for (uint index = 0; index < numberOfUnits; index++)
        {
            ByteReader.ReadDouble(data, offset, ref value);
            offset += 8;
            // Narrowing to float can lose precision in large or fine values.
            returnData[index] = (float)value;
        }
    }

    private static void ReadDoubles(byte[] data, ref int[] returnData, uint numberOfUnits)
    {
        double value = 0;
        uint offset = 0;

        for (uint index = 0; index < numberOfUnits; index++)
        {
            ByteReader.ReadDouble(data, offset, ref value);
            offset += 8;
            returnData[index] = Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// Reads the units as 2-byte unsigned values.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="returnData">The return data.</param>
    /// <param name="numberOfUnits">The number of units.</param>
    private static void ReadUInt16s(byte[] data, ref float[] returnData, uint numberOfUnits)
    {
        uint value = 0;
        uint offset = 0;

        // each unit (uint/ushort) takes 2 bytes.
        for (uint index = 0; index < numberOfUnits; index++)
        {

            // Reads 2 bytes per unit into a uint, so 3 units take bytes 0 to 5.
            ByteReader.ReadUInt32(data, offset, ref value, 2);
            offset += 2;
            returnData[index] = value;
        }
    }

    private static void ReadUInt16s(byte[] data, ref int[] returnData, uint numberOfUnits)
    {
        uint value = 0;
        uint offset = 0;

        // each unit (uint/ushort) takes 2 bytes.
        for (uint index = 0; index < numberOfUnits; index++)
        {

            ByteReader.ReadUInt32(data, offset, ref value, 2);
            offset += 2;
            returnData[index] = Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// Reads the units as 4-byte unsigned values.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="returnData">The return data.</param>
    /// <param name="numberOfUnits">The number of units.</param>
    private static void ReadUInt32s(byte[] data, ref float[] returnData, uint numberOfUnits)
    {
        uint value = 0;
        uint offset = 0;


        for (uint index = 0; index < numberOfUnits; index++)
        {
            ByteReader.ReadUInt32(data, offset, ref value, 4);
            offset += 4;
            returnData[index] = value;
        }
    }

    private static void ReadUInt32s(byte[] data, ref int[] returnData, uint numberOfUnits)
    {
        uint value = 0;
        uint offset = 0;


        for (uint index = 0; index < numberOfUnits; index++)
        {
            ByteReader.ReadUInt32(data, offset, ref value, 4);
            offset += 4;
            // Values above Int32.MaxValue, such as 0x80000000, make Convert.ToInt32 throw
            // OverflowException.
            returnData[index] = Convert.ToInt32(value);
        }
    }

    #endregion
}
