/*
 * Turns a byte array into a cached base element through bkxe. For a numeric exponent, it combines
 * through bkxf the cached entries picked by the exponent's set bits and writes the combined
 * element into a byte array. Entry 0 is the base, and each later entry comes from applying bkxi to
 * the one before it, built only as high as the top set bit needs. SetFromBytes must run before
 * MultiplyBytes whenever the exponent is positive.
 */
#region Using directives

using System.Collections.Generic;

#endregion

/// <summary>
/// Combines cached field elements selected by the bits of an exponent.
/// </summary>
internal sealed class PolynomialMultiplier : ByteMultiplierBase
{
    private IList<FieldArithmetic.FieldElement> array;

    public void SetFromBytes(byte[] data)
    {
        FieldArithmetic.FieldElement element;
        FieldArithmetic.bkxe(data, out element);

        // Keeps the built entries when the base is unchanged; a new base discards them, since
        // every later entry derives from entry 0.
        if (array != null && element.Equals(array[0]))
            return;

        array = new List<FieldArithmetic.FieldElement>(8);
        array.Add(element);
    }

    public void MultiplyBytes(long data, byte[] bit)
    {
        FieldArithmetic.FieldElement result;
        FieldArithmetic.bkxe(out result);

        int i = 0;
        // Walks the exponent from its lowest bit, and a zero or negative value skips the loop; for
        // data 5 (binary 101) entries 0 and 2 are combined.
        for (; data > 0; data >>= 1)
        {
            if ((data & 1) != 0)
            {
                EnsureSize(i);

                FieldArithmetic.FieldElement element = array[i];
                FieldArithmetic.bkxf(ref result, ref element);
            }

            i++;
        }

        FieldArithmetic.bkxe(ref result, bit);
    }

    private void EnsureSize(int index)
    {
        int count = array.Count;

        if (count <= index)
        {
            // Extends from the last existing entry, so the list must already hold at least one
            // entry, which SetFromBytes supplies.
            FieldArithmetic.FieldElement element = array[count - 1];

            do
            {
                FieldArithmetic.bkxi(ref element);
                array.Add(element);
                count++;
            } while (count <= index);
        }
    }
}
