/*
 * Blurs an image with a symmetric kernel whose weights grow quadratically toward the centre. It
 * can run a horizontal pass, a vertical pass, or both one after the other. Init turns the radius
 * into a weight array, the sum of those weights, and a table of each weight times every byte
 * value. ApplyBlur then only adds table entries and divides by that sum. The combined mode feeds
 * the horizontal pass's output arrays into the vertical pass, while Vertical mode reads the
 * original bytes directly. SetRadius must re-run Init because the table sizes depend on the
 * radius; SetFilterType needs no rebuild.
 */
using System.Drawing;

using Newtonsoft.Json;
using JsonObject = Newtonsoft.Json.JsonObjectAttribute;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;
using JsonConstructor = Newtonsoft.Json.JsonConstructorAttribute;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class BlurFilter
{
    /// <summary>
    /// Sum of all kernel weights. Dividing a weighted sum by it brings a channel back into 0..255,
    /// since each sum is at most total times 255.
    /// </summary>
    [JsonProperty] private int total;

    /// <summary>
    /// Lookup indexed by kernel tap and byte value (0..255), holding that tap's weight times the
    /// value, so the passes add instead of multiply.
    /// </summary>
    [JsonProperty] private int[,] modify;

    /// <summary>
    /// Kernel half-width; indexing truncates it to int, so an integer radius r gives 2r+1 taps.
    /// </summary>
    [JsonProperty] private float areaRadius;

    [JsonProperty] private BlurMode filterType;

    /// <summary>
    /// Per-tap weights, symmetric around the centre index r; its length is the tap count that both
    /// passes loop over.
    /// </summary>
    [JsonProperty] private int[] valueSet;

    public BlurFilter(float radius, BlurMode type)
    {
        this.areaRadius = radius;
        this.filterType = type;
        // The tables are built at once, so ApplyBlur can run right after construction.
        Init();
    }

    public BlurMode GetFilterType()
    {
        return filterType;
    }

    public void SetFilterType(BlurMode value)
    {
        filterType = value;
    }

    public int GetRadius()
    {
        return (int) areaRadius;
    }

    public void SetRadius(int value)
    {
        areaRadius = value;
        // Rebuilds the weights, their sum and the lookup for the new size; without this the passes
        // would keep the old kernel.
        Init();
    }

    private void Init()
    {
        int k;
        int i;
        int j;
        // Worked example for radius 2: five taps with weights 1, 4, 9, 4, 1 and a total of 19, so
        // a row of all 200 stays 200 (19*200/19).
        int totalSize = (int) (areaRadius * 2 + 1);
        valueSet = new int[totalSize];
        modify = new int[totalSize, 256];
        total = 0;
        int value;
        for (i = 1; i <= areaRadius; i++)
        {
            var x1 = (int) (areaRadius - i);
            var x2 = (int) (areaRadius + i);
            // Each step fills the mirrored pair at distance i from the centre with (r - i + 1)
            // squared, so weights drop toward the edges.
            valueSet[x1] = valueSet[x2] = value = (x1 + 1) * (x1 + 1);
            total += valueSet[x2] + valueSet[x1];
            for (k = 0; k < 256; k++)
            {
                modify[x1, k] = modify[x2, k] = value = valueSet[x2] * k;
            }
        }

        // The centre tap is set here because the loop starts at distance 1; its weight, (r + 1)
        // squared, is the largest.
        valueSet[(int) areaRadius] = (int) ((areaRadius + 1) * (areaRadius + 1));
        total += valueSet[(int) areaRadius];
        for (j = 0; j < 256; j++)
        {
            modify[(int) areaRadius, j] = valueSet[(int) areaRadius] * j;
        }
    }

    public Bitmap ApplyBlur(Image img)
    {
        // Both buffers are disposed when the method returns, including on the early return for
        // Horizontal mode.
        using (var source = new BitmapBuffer(new Bitmap(img)))
        {
            using (var result = new BitmapBuffer(new Bitmap(img.Width, img.Height)))
            {
                int a, r, g, b, x, y, p, i, j, k;
                // Pixel count; every per-channel array below has one slot per pixel.
                int totalSize = source.GetWidth() * source.GetHeight();
                var rF = new int[totalSize];
                var gF = new int[totalSize];
                var bF = new int[totalSize];
                var aF = new int[totalSize];
                var rH = new int[totalSize];
                var gH = new int[totalSize];
                var bH = new int[totalSize];
                var aH = new int[totalSize];
                unchecked
                {
                    // Splits the source bytes into four arrays by position within each four-byte
                    // pixel. The first byte of each pixel ends up in the first output byte, and
                    // likewise for the other three.
                    for (i = j = 0; j < totalSize; j++)
                    {
                        rF[j] = source.GetValues()[i];
                        gF[j] = source.GetValues()[i + 1];
                        bF[j] = source.GetValues()[i + 2];
                        aF[j] = source.GetValues()[i + 3];
                        i += 4;
                    }
                }

                x = 0;
                i = 0;
                int currentRow;
                // Horizontal pass, run for Horizontal and combined modes but skipped for Vertical.
                if (filterType != BlurMode.Vertical)
                {
                    for (y = 0; y < totalSize; y++)
                    {
                        // x is the index of the current row's first pixel, advanced by the width
                        // whenever y reaches a new row.
                        if ((y > 0) && (y % source.GetWidth() == 0))
                        {
                            x += source.GetWidth();
                        }

                        a = r = g = b = 0;
                        // p starts r pixels left of the current one. Taps before the row start or
                        // past its end are clamped to the row's edge pixel, so edges repeat
                        // instead of reading a neighbouring row.
                        p = y - (int) areaRadius;
                        for (j = 0; j < valueSet.Length; j++)
                        {
                            if (p < x)
                            {
                                k = x;
                            }
                            else if (p > x + source.GetWidth() - 1)
                            {
                                k = x + source.GetWidth() - 1;
                            }
                            else
                            {
                                k = p;
                            }

                            b += modify[j, rF[k]];
                            g += modify[j, gF[k]];
                            r += modify[j, bF[k]];
                            a += modify[j, aF[k]];
                            p++;
                        }

                        // Horizontal results are kept per pixel so that the combined mode's
                        // vertical pass can blur them again.
                        rH[y] = b / total;
                        gH[y] = g / total;
                        bH[y] = r / total;
                        aH[y] = a / total;
                        if (filterType == BlurMode.Horizontal)
                        {
                            result.GetValues()[i] = (byte) (b / total);
                            result.GetValues()[i + 1] = (byte) (g / total);
                            result.GetValues()[i + 2] = (byte) (r / total);
                            result.GetValues()[i + 3] = (byte) (a / total);
                            i += 4;
                        }
                    }
                }

                if (filterType == BlurMode.Horizontal)
                {
                    // Horizontal mode ends here after its single pass.
                    return result.ToBitmap();
                }

                // Vertical pass: each output pixel sums the taps from r rows above to r rows below
                // in the same column.
                i = 0;
                for (currentRow = 0; currentRow < source.GetHeight(); currentRow++)
                {
                    int startRow = currentRow - (int) areaRadius;
                    // x can be negative for the top rows; taps with sp < 0 never use y, so no
                    // negative index is read.
                    x = startRow * source.GetWidth();
                    for (k = 0; k < source.GetWidth(); k++)
                    {
                        a = r = g = b = 0;
                        y = x + k;
                        int sp = startRow;
                        for (j = 0; j < valueSet.Length; j++)
                        {
                            // Vertical mode blurs the original bytes, while the combined mode
                            // blurs the horizontal results.
                            if (filterType == BlurMode.Vertical)
                            {
                                if (sp < 0)
                                {
                                    // Rows above the image use column k of the first row.
                                    p = k;
                                }
                                else if (sp > source.GetHeight() - 1)
                                {
                                    // Rows below the image use column k of the last row: with
                                    // width 10 and 50 pixels, k = 3 gives index 43.
                                    p = totalSize - (source.GetWidth() - k);
                                }
                                else
                                {
                                    p = y;
                                }

                                b += modify[j, rF[p]];
                                g += modify[j, gF[p]];
                                r += modify[j, bF[p]];
                                a += modify[j, aF[p]];
                            }
                            else
                            {
                                if (sp < 0)
                                {
                                    p = k;
                                }
                                else if (sp > source.GetHeight() - 1)
                                {
                                    p = totalSize - (source.GetWidth() - k);
                                }
                                else
                                {
                                    p = y;
                                }

                                b += modify[j, rH[p]];
                                g += modify[j, gH[p]];
                                r += modify[j, bH[p]];
                                a += modify[j, aH[p]];
                            }

                            // y and sp move down one row per tap together.
                            y += source.GetWidth();
                            sp++;
                        }

                        // i walks the output in row order, so each write lands on pixel
                        // (currentRow, k).
                        result.GetValues()[i] = (byte) (b / total);
                        result.GetValues()[i + 1] = (byte) (g / total);
                        result.GetValues()[i + 2] = (byte) (r / total);
                        // Vertical and combined modes keep averaged alpha, as horizontal mode
                        // does.
                        result.GetValues()[i + 3] = (byte) (a / total);
                        i += 4;
                    }
                }

                return result.ToBitmap();
            }
        }
    }
}
