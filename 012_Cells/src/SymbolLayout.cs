/// <summary>
/// Packs a root flag, six left and six right CellFlags and a repeat period into one int, two bits
/// per field, and keeps two byte bounds alongside. Bits 0 and 1 hold period - 2 and bits 2 and 3
/// hold the root. Left entry i sits at bit 4 + 4i, with right entry i two bits above it. Entries
/// past the given arrays, and lookups past index 5, repeat the last period entries.
/// </summary>
internal sealed class SymbolLayout : CellFormatTable, FunctionInfo2
{
    private readonly int bits;
    private readonly byte lowerBound;
    private readonly byte upperBound;

    public SymbolLayout(CellFlags root, CellFlags[] left, CellFlags[] right, byte lower, byte upper, int period)
    {
        // period - 2 must fit in two bits, so only periods 2 to 5 leave the root bits intact.
        int packed = period - 2;
        packed = Encode(root, 2, packed);
        int shift = 4;
        CellFlags flag;
        for (int i = 0; i < 6; i++)
        {
            if (i < left.Length)
            {
                flag = left[i];
            }
            else
            {
                // Missing entries cycle through the last period elements: with 4 elements and
                // period 2, index 4 takes left[2], index 5 takes left[3] and index 6 takes left[2]
                // again. Whenever padding is needed, the array must hold at least period elements.
                flag = left[left.Length - (period - (i - left.Length) % period)];
            }
            packed = Encode(flag, shift, packed);
            shift += 2;

            if (i < right.Length)
            {
                flag = right[i];
            }
            else
            {
                flag = right[right.Length - (period - (i - right.Length) % period)];
            }
            packed = Encode(flag, shift, packed);
            shift += 2;
        }
        bits = packed;
        lowerBound = lower;
        upperBound = upper;
    }

    public CellFlags InnerRoot
    {
        get { return Decode(2); }
    }

    public CellFlags GetLeft(int index)
    {
        if (index >= 6)
        {
            int period = (bits & 3) + 2;
            // Indices past the six stored slots map back into the last period slots; for example,
            // with period 3, index 7 maps to slot 4 and index 9 maps to slot 3.
            index = 6 - (period - (index - 6) % period);
        }
        return Decode(index * 4 + 4);
    }

    public CellFlags GetRight(int index)
    {
        if (index >= 6)
        {
            int period = (bits & 3) + 2;
            index = 6 - (period - (index - 6) % period);
        }
        return Decode(index * 4 + 6);
    }

    public int UpperBound
    {
        get { return upperBound & 255; }
    }

    public int LowerBound
    {
        get { return lowerBound & 255; }
    }

    public bool IsUniform
    {
        get { return false; }
    }

    /// <summary>
    /// Low is stored as 1, High as 2 and any other flag as 0, which leaves code 3 unused.
    /// </summary>
    private static int Encode(CellFlags flag, int shift, int packed)
    {
        if (flag == CellFlags.Low)
        {
            packed |= 1 << shift;
        }
        else if (flag == CellFlags.High)
        {
            packed |= 2 << shift;
        }
        return packed;
    }

    private CellFlags Decode(int shift)
    {
        // Codes 1 and 3 both decode to Low.
        int code = (bits & (3 << shift)) >> shift;
        if (code == 0)
        {
            return CellFlags.None;
        }
        if (code == 2)
        {
            return CellFlags.High;
        }
        return CellFlags.Low;
    }
}
