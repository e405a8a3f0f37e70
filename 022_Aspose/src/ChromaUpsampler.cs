/*
 * Doubles a block of byte samples horizontally and vertically with a 3:1 weighted filter.
 * ProcessBytes treats the input as rows of Mode*16 bytes. UpsampleRows reads the first Mode*8
 * bytes of input row i and writes output rows 2i and 2i+1, so the output has as many rows as the
 * input.
 */
using System;

internal sealed class ChromaUpsampler : IByteTransformer
{
    private readonly LayerBlendHeader header;
    private readonly Int32 planes;
    public ChromaUpsampler(LayerBlendHeader header, Int32 planes)
    {
        this.header = header;
        this.planes = planes;
    }

    
    public Byte[] ProcessBytes(Byte[] vals, Int32 index, Int32 length)
    {
        Int32 i;
        Int32 n;
        var w2 = this.header.Mode * 8 * 2;
        // Whole input rows; trailing bytes short of a full row are dropped, and the output gets
        // exactly this many rows.
        var valsSt = vals.Length / w2;
        var newArray = new Byte[w2 * valsSt];
        i = 0;
        n = 0;
        // The first input row has no row above it, so it is blended with itself (prior = 0).
        this.UpsampleRows(vals, i, i, w2, ref newArray, n);
        i++;
        n += 2;
        while (n < valsSt)
        {
            this.UpsampleRows(vals, i, i - 1, w2, ref newArray, n);
            n += 2;
            i += 1;
        }

        return newArray;
    }

    private void UpsampleRows(Byte[] vals, Int32 j, Int32 prior, Int32 rowLen, ref Byte[] newArray, Int32 n)
    {
        // The length check skips the second output row when it would fall past the end of the
        // buffer, as for the last row of an odd row count.
        for (var w2St = 0; w2St < 2 && rowLen * n < newArray.Length; w2St++)
        {
            var p = 0;
            var v = 0;
            // Each vertical sample weights the current row 3 and the neighbour row 1; horizontal
            // pairs then weight the nearer sample 3 and the farther 1, a total of 16, hence >> 4.
            // Edge columns weight one sample 4, and adding 8 or 7 alternates rounding: equal
            // inputs of 10 give a0 = 40 and (40*4+8)>>4 = 10.
            var a0 = 3 * vals[j * rowLen + v] + vals[prior * rowLen + v];
            v += 1;
            var t = 3 * vals[j * rowLen + v] + vals[prior * rowLen + v];
            v += 1;
            newArray[rowLen * n + p] = (Byte)((a0 * 4 + 8) >> 4);
            p++;
            newArray[rowLen * n + p] = (Byte)((a0 * 3 + t + 7) >> 4);
            p++;
            var x1 = a0;
            a0 = t;
            for (var i = 1; i < this.header.Mode * 8 - 1; i++)
            {
                var t1 = 3 * vals[j * rowLen + v] + vals[prior * rowLen + v];
                v += 1;
                newArray[rowLen * n + p] = (Byte)((a0 * 3 + x1 + 8) >> 4);
                p++;
                newArray[rowLen * n + p] = (Byte)((a0 * 3 + t1 + 7) >> 4);
                p++;
                x1 = a0;
                a0 = t1;
            }

            newArray[rowLen * n + p] = (Byte)((a0 * 3 + x1 + 8) >> 4);
            p++;
            newArray[rowLen * n + p] = (Byte)((a0 * 4 + 7) >> 4);
            // Writes two output rows per call, but n is a copy, so the caller advances its own
            // index by 2. The lower row blends with the next row instead of the prior one.
            n += 1;
            prior = (j + 1) * 2 < newArray.Length / rowLen ? j + 1 : j;
        }
    }
}
