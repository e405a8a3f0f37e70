/// <summary>
/// Smooths an ARGB pixel list in place by requantizing pixels that differ sharply from a neighbour.
/// EncodeBlock runs passes from the highest bit count down to one. Each pass slides a three-row
/// window held in rowBuffer over the image. Any interior pixel that is not within the pass limit of
/// its left, right, upper and lower neighbours has every channel requantized.
/// </summary>
internal static class ImageRowCodec
{
    public static bool EncodeBlock(int width, int height, int quality, System.Collections.Generic.IList<int> pixels)
    {
        int[] rowBuffer = new int[3 * width];
        // Quality 0 gives 5 passes, 20 gives 4 and 99 gives 1, through integer division. Quality
        // 100 gives 0, so no pass runs.
        int passCount = GetLimitBits(quality);
        // Only blocks under 64 in both dimensions are skipped. Either dimension reaching 64 is
        // enough for processing.
        if (width < 64)
            if (height < 64)
                return true;
        for (int bits = passCount; bits != 0; bits--)
            ApplyPass(bits, rowBuffer, width, height, pixels);
        return true;
    }

    private static void ApplyPass(int bits, int[] rows, int width, int height, System.Collections.Generic.IList<int> pixels)
    {
        int x, current, next, y, previous, rowStart;

        // A channel difference of limit or more breaks smoothness; e.g. bits 3 gives a limit of 8.
        int limit = 1 << bits;
        previous = 0;
        current = width;
        next = current + width;
        // Images with fewer than three rows have no interior pixels.
        if (height < 3)
            return;
        // Rows 0 and 1 fill the previous and current slots, and the next slot is loaded once per
        // row inside the loop.
        MemoryUtility.CopyList<int>(pixels, rows, width * 2);

        for (y = 1; y < height - 1; y++) {
            rowStart = y * width;
            int nextRowStart = rowStart + width;
            MemoryUtility.CopyList<int>(pixels, nextRowStart, rows, next, width);
            for (x = 1; x < width - 1; x++) {
                // Border rows and columns are never changed. Comparisons read the row copies, so
                // pixels changed earlier in the pass do not affect later decisions.
                if (!IsSmooth(rows, previous, current, next, x, limit))
                    pixels[rowStart + x] = QuantizeArgb(rows[current + x], bits);
            }
            // The three slots rotate, and the old previous slot receives the next row's copy.
            int oldPrevious = previous;
            previous = current;
            current = next;
            next = oldPrevious;
        }
    }

    private static int QuantizeArgb(int argb, int bits)
    {
        // Unsigned shifts keep a set top alpha bit from sign-extending into the other channels.
        int alpha = QuantizeChannel((int)((uint)argb >> 24), bits) << 24;
        return alpha | QuantizeChannel((int)((uint)argb >> 16) & 255, bits) << 16 | QuantizeChannel((int)((uint)argb >> 8) & 255, bits) << 8 | QuantizeChannel(argb & 255, bits);
    }

    private static int QuantizeChannel(int value, int bits)
    {
        int delta;
        int cost;

        int best = value;
        int bestCost = 256;

        for (delta = -1; delta <= 1; delta++) {
            int candidate = 0;
            cost = 0;

            // The candidates move the channel down by one quantum, leave it, or move it up by one
            // quantum; e.g. value 100 with bits 3 tries 92, 100 and 108.
            int shifted = MathUtil3.ToByteClamped((double)(value + delta * (1 << bits)));

            Discretize(value, shifted, bits, out candidate, out cost);

            // Moving off the original value costs one extra, so the unshifted candidate wins ties.
            if (delta != 0) cost++;

            if (cost < bestCost) {
                bestCost = cost;
                best = candidate;
            }
        }

        return best;
    }

    private static void Discretize(int original, int shifted, int bits, out int result, out int cost)
    {
        int mask = ~((1 << bits) - 1);

        // The low bits are replaced by the top bits of the value; e.g. 100 with bits 3 gives 96 |
        // 3 = 99 and a cost of 2.
        result = (shifted & mask) | (shifted >> (8 - bits));
        cost = 2 * global::System.Math.Abs(original - result);
    }

    private static bool IsNear(int first, int second, int limit)
    {
        for (int channel = 0; channel < 4; channel++) {
            int difference = ((first >> channel * 8) & 255) - ((second >> channel * 8) & 255);

            if (difference >= limit || difference <= -limit)
                return false;
        }
        return true;
    }

    private static bool IsSmooth(int[] rows, int previous, int current, int next, int x, int limit)
    {
        if (!IsNear(rows[current + x], rows[current + x - 1], limit))
            return false;

        if (IsNear(rows[current + x], rows[current + x + 1], limit) && IsNear(rows[current + x], rows[previous + x], limit))
            return IsNear(rows[current + x], rows[next + x], limit);

        return false;
    }

    private static int GetLimitBits(int quality)
    {
        return 5 - quality / 20;
    }
}
