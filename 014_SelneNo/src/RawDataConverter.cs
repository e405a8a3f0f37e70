/*
 * Converts a packed byte buffer into a float or int array, with each element's width set by the
 * fhb value: UInt16 steps 2 bytes, UInt32 and Single 4, and Double 8. ReadFloats and ReadInts only
 * dispatch to a private reader, and each reader walks source from offset 0, filling result[0] up
 * to result[ptr - 1] in order. So ptr is an element count, result must hold at least ptr entries,
 * and source must hold at least ptr times the width in bytes. A value matching no case leaves
 * result untouched.
 */
using System;

internal sealed class RawDataConverter
{
    public static void ReadFloats(fhb bitsPerComponent, byte[] source, ref float[] result, uint ptr)
    {
        switch (bitsPerComponent)
        {
            case fhb.UInt16:
                {
                    ReadUInt16Floats(source, ref result, ptr);
                    break;
                }
            case fhb.UInt32:
                {
                    ReadUInt32Floats(source, ref result, ptr);
                    break;
                }
            case fhb.Single:
                {
                    ReadSingleFloats(source, ref result, ptr);
                    break;
                }
            case fhb.Double:
                {
                    ReadDoubleFloats(source, ref result, ptr);
                    break;
                }
        }
    }

    /// <summary>
    /// The int readers go through Convert.ToInt32. It rounds Single and Double values to the
    /// nearest integer with ties going to the even one, so 2.5 gives 2 and 3.5 gives 4. It throws
    /// OverflowException for NaN or values outside int range, and for UInt32 values above
    /// int.MaxValue.
    /// </summary>
    public static void ReadInts(fhb bitsPerComponent, byte[] source, ref int[] result, uint ptr)
    {
        switch (bitsPerComponent)
        {
            case fhb.UInt16:
                {
                    ReadUInt16Ints(source, ref result, ptr);
                    break;
                }
            case fhb.UInt32:
                {
                    ReadUInt32Ints(source, ref result, ptr);
                    break;
                }
            case fhb.Single:
                {
                    ReadSingleInts(source, ref result, ptr);
                    break;
                }
            case fhb.Double:
                {
                    ReadDoubleInts(source, ref result, ptr);
                    break;
                }
        }
    }

    private static void ReadSingleFloats(byte[] source, ref float[] result, uint ptr)
    {
        float val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadSingle(source, j, ref val);
            // With ptr 3, reads start at offsets 0, 4 and 8, so 12 bytes are consumed.
            j += 4;
            result[i] = val;
        }
    }

    private static void ReadSingleInts(byte[] source, ref int[] result, uint ptr)
    {
        float val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadSingle(source, j, ref val);
            j += 4;
            result[i] = Convert.ToInt32(val);
        }
    }

    private static void ReadDoubleFloats(byte[] source, ref float[] result, uint ptr)
    {
        double val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadDouble(source, j, ref val);
            j += 8;
            // Narrowing double to float can lose precision, and magnitudes beyond float range
            // become infinity instead of throwing.
            result[i] = (float)val;
        }
    }

    private static void ReadDoubleInts(byte[] source, ref int[] result, uint ptr)
    {
        double val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadDouble(source, j, ref val);
            j += 8;
            result[i] = Convert.ToInt32(val);
        }
    }

    private static void ReadUInt16Floats(byte[] source, ref float[] result, uint ptr)
    {
        uint val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadUInt32(source, j, ref val, 2);
            j += 2;
            // A 16-bit value always fits exactly in a float.
            result[i] = val;
        }
    }

    private static void ReadUInt16Ints(byte[] source, ref int[] result, uint ptr)
    {
        uint val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadUInt32(source, j, ref val, 2);
            j += 2;
            result[i] = Convert.ToInt32(val);
        }
    }

    private static void ReadUInt32Floats(byte[] source, ref float[] result, uint ptr)
    {
        uint val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadUInt32(source, j, ref val, 4);
            j += 4;
            // A uint converts exactly to float only up to 2^24; larger values round to the nearest
            // representable float.
            result[i] = val;
        }
    }

    private static void ReadUInt32Ints(byte[] source, ref int[] result, uint ptr)
    {
        uint val = 0;
        uint j = 0;
        for (uint i = 0; i < ptr; i++)
        {
            BinaryReadHelpers.ReadUInt32(source, j, ref val, 4);
            j += 4;
            result[i] = Convert.ToInt32(val);
        }
    }
}
