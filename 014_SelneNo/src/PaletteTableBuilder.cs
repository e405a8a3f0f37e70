/// <summary>
/// Fills the seven entries of pixelComp.akle with indices 0 to 7, chosen by comparing eight
/// per-index values against the threshold 1 &lt;&lt; (buff - 1). akle[0] and akle[3] come from akmz
/// and akmx, whose values must fall below the threshold. Slots 6, 4 and 5 take unused indices at or
/// above it, and slots named by _order take unused ones below it. Any slot still empty takes the
/// index with the smallest value, and the bool array marks assigned indices so no finder reuses
/// them.
/// </summary>
internal sealed class PaletteTableBuilder
{
    private readonly CodecContext _context;
    private readonly int[] _order;

    public void BuildTable(FrameHeader pixelComp, DecoderState4 bitmap, EncodedBlock quantize)
    {
        for (int m = 0; m < 7; m = checked(m + 1))
        {
            pixelComp.akle[m] = -1;
        }
        pixelComp.akle[0] = pixelComp.akmz;
        pixelComp.akle[3] = pixelComp.akmx;
        bool[] array = new bool[8];
        for (int i = 0; i < 8; i = checked(i + 1))
        {
            array[i] = false;
        }
        array[(int)pixelComp.akmz] = true;
        array[(int)pixelComp.akmx] = true;
        // Example: buff 3 gives a threshold of 4. Each value is 4 plus coqj's result, so it falls
        // below 4 exactly when coqj returns a negative number.
        int num = 1 << checked(quantize.buff - 1);
        int[] array2 = new int[8];
        for (int num2 = 0; num2 < 8; num2 = checked(num2 + 1))
        {
            array2[num2] = checked((int)(num + this._context.ancc.coqj(bitmap.GetTailBuffer()[num2], pixelComp.aknj)));
        }
        int num3 = array2[(int)pixelComp.akmz];
        if (num3 >= num)
        {
            throw new CodecException(StringDecoder.DecodeString(312607330));
        }
        if (array2[(int)pixelComp.akmx] >= num)
        {
            throw new CodecException(StringDecoder.DecodeString(312607286));
        }
        int num4 = -1;
        int num6 = -1;
        // In all three finders the first eligible index is always taken, so the incoming ref value
        // matters only as output. On ties, the later index wins in FindHighestAtOrAbove and
        // FindHighestBelow (>=) and the earlier one in FindLowestAtOrAbove (<).
        int num5 = this.FindHighestAtOrAbove(array, array2, num, ref num6);
        if (num5 >= 0)
        {
            pixelComp.akle[6] = num5;
            array[num5] = true;
        }
        num5 = this.FindLowestAtOrAbove(array, array2, num, ref num4);
        if (num5 >= 0)
        {
            pixelComp.akle[4] = num5;
            array[num5] = true;
        }
        // The index picked just before is now marked used, so akle[4] holds the lowest value at or
        // above the threshold and akle[5] the next lowest.
        num5 = this.FindLowestAtOrAbove(array, array2, num, ref num4);
        if (num5 >= 0)
        {
            pixelComp.akle[5] = num5;
            array[num5] = true;
        }
        for (int j = 0; j < 5; j = checked(j + 1))
        {
            // _order entries must lie in 1..7 because num7 - 1 indexes akle, and slots already
            // filled are left as they are.
            int num7 = this._order[j];
            if (pixelComp.akle[checked(num7 - 1)] < 0)
            {
                int num8 = this.FindHighestBelow(array, array2, num, ref num3);
                if (num8 >= 0)
                {
                    pixelComp.akle[checked(num7 - 1)] = num8;
                    array[num8] = true;
                }
            }
        }
        num5 = -1;
        // Scans all eight indices, used or not, and strict < keeps the first of equal minima.
        // After the fill below, no akle slot stays -1.
        for (int k = 0; k < 8; k = checked(k + 1))
        {
            int num13 = array2[k];
            if (num5 < 0 || num13 < num4)
            {
                num5 = k;
                num4 = num13;
            }
        }
        for (int m = 0; m < 7; m = checked(m + 1))
        {
            if (pixelComp.akle[m] < 0)
            {
                pixelComp.akle[m] = num5;
            }
        }
    }

    private int FindHighestAtOrAbove(bool[] used, int[] dist, int def, ref int best)
    {
        int result = -1;
        for (int i = 0; i < 8; i = checked(i + 1))
        {
            int num = dist[i];
            if (used[i] || num < def)
            {
                continue;
            }

            if (result < 0 || num >= best)
            {
                result = i;
                best = num;
            }
        }

        return result;
    }
    private int FindLowestAtOrAbove(bool[] used, int[] dist, int def, ref int best)
    {
        int result = -1;
        for (int i = 0; i < 8; i = checked(i + 1))
        {
            int num = dist[i];
            if (used[i] || num < def)
            {
                continue;
            }

            if (result < 0 || num < best)
            {
                result = i;
                best = num;
            }
        }

        return result;
    }
    private int FindHighestBelow(bool[] used, int[] dist, int def, ref int best)
    {
        int result = -1;
        for (int i = 0; i < 8; i = checked(i + 1))
        {
            int num = dist[i];
            if (used[i] || num >= def)
            {
                continue;
            }

            if (result < 0 || num >= best)
            {
                result = i;
                best = num;
            }
        }
        return result;
    }
}
