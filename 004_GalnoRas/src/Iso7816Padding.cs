/*
 * Adds and removes ISO 7816-4 style padding: a 0x80 marker byte followed by zeros.
 */
using System.Runtime.CompilerServices;

internal sealed class Iso7816Padding : IByteAccumulator
{
    public void SetRandomSource(RandomSource2 random)
    {
    }

    [SpecialName]
    public string PaddingName()
    {
        return "ISO7816-4";
    }

    public int AddPadding(byte[] array, int indexCounter)
    {
        // The count includes the marker. Padding an 8-byte array from index 5 writes 0x80 at 5 and
        // zeros at 6 and 7, then returns 3; indexCounter must be below the array length.
        int added = array.Length - indexCounter;
        array[indexCounter] = 128;
        indexCounter++;
        for (; indexCounter < array.Length; indexCounter++)
        {
            array[indexCounter] = 0;
        }
        return added;
    }

    public int RemovePadding(byte[] value)
    {
        int num = value.Length - 1;
        // The scan skips trailing zeros and stops at index 0, so the byte where it stops must be
        // 0x80; an empty array throws IndexOutOfRangeException.
        while (num > 0 && value[num] == 0)
        {
            num--;
        }
        if (value[num] != 128)
        {
            throw new PaddingException2("pad block corrupted");
        }
        return value.Length - num;
    }
}
