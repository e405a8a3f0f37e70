/*
 * Rounds bit counts up to byte counts and resizes a number's byte array to a fixed length.
 */
using System;

internal abstract class ByteLengthHelper
{
    public static int ByteCountFromBits(FieldElement2 element)
    {
        // Adding 7 before dividing rounds up: 8 bits give 1 byte and 9 bits give 2.
        int result = (element.llk() + 7) / 8;
        return result;
    }

    public static int ByteCountFromLength(FieldContext context)
    {
        int result = (context.lty() + 7) / 8;
        return result;
    }

    public static byte[] FitToLength(BigNumber2 number, int length)
    {
        byte[] source = number.anwf();
        byte[] target;
        // A longer source keeps only its last length bytes; an equal length returns the same
        // array; a shorter source is padded with leading zeros, so 3 bytes fitted to length 5
        // become two zero bytes followed by the source.
        if (length < source.Length)
        {
            target = new byte[length];
            Array.Copy(source, source.Length - target.Length, target, 0, target.Length);
        }
        else
        {
            if (length <= source.Length)
            {
                return source;
            }
            target = new byte[length];
            Array.Copy(source, 0, target, target.Length - source.Length, source.Length);
        }
        return target;
    }
}
