/*
 * Writes one byte per pixel, taken from v().R0iFd, either with row stride t.count or, for Rle8, as
 * run pairs that EncodeRle8 builds and passes to d(...). Runs hold at most 255 pixels and never
 * cross a row.
 */
#nullable disable
internal sealed class RunLengthEncoder : SurfaceBase
{

    public RunLengthEncoder(SurfaceOwner owner, ByteBuffer buffer, ColorTable palette) : base(owner, buffer, palette)
    {
    }

    protected override void WritePixels(byte[] d, int[] v, IntRect c, RegionBase.RegionLayout t)
    {
        int row;
        int column;
        var height = c.t();
        var width = c.c();
        var resultIndex = 0;
        if (GetFormat().lzy() == CompressionFormat.Rle8)
        {
            this.EncodeRle8(v, height, width);
            return;
        }

        for (row = 0; row < height; ++row)
        {
            var n4 = t.count * row;
            for (column = 0; column < width; ++column)
            {
                d[n4++] = (byte)this.v().R0iFd(v[resultIndex++]);
            }
        }
    }

    private void EncodeRle8(int[] v, int n, int c)
    {
        int n2;
        var n3 = 0;
        var index = 0;
        byte b;
        var list = new System.Collections.Generic.List<byte>();
        for (var i = 0; i < n; ++i)
        {
            b = (byte)this.v().R0iFd((v[index++]));
            n2 = 1;
            var list2 = new System.Collections.Generic.List<byte>();
                
            for (var j = 1; j < c; ++j)
            {
                var num = (byte)this.v().R0iFd(v[index++]);
                if (num == b && n2 < 255)
                {
                    ++n2;
                    continue;
                }

                // A changed value or a full run closes the pair, so a row of 5 5 5 7 gives 3 5,
                // then 1 7, then 0 0.
                list2.AddRange(new[] { (byte)n2, b });
                n3 += 2;
                n2 = 1;
                b = num;
            }

            n3 += 4;
            list2.AddRange(new byte[] { (byte)n2, b, 0, 0 });
            // Each row is inserted at the front, so the last row processed comes first in the
            // output.
            list.InsertRange(0, list2);
        }

        // The final 0 1 pair ends the bitmap; n3 counts 2 bytes for each closed run and 4 for each
        // row end, plus these 2.
        list.AddRange(new byte[] { 0, 1 });
        this.d(new byte[n3 + 2]);
        list.CopyTo(this.d());
    }
}
