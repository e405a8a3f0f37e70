/// <summary>
/// Keeps every band of every pixel in one int array, with bands side by side per pixel, plus one
/// scale factor per band taken from levels. GetBand extracts a band by stepping over the others.
/// SetBlock copies values that are already interleaved in at a pixel position. ToBytes turns scaled
/// samples into bytes with one or four bytes per pixel.
/// </summary>
internal sealed class SampleGrid : IFactory {
    private readonly double[] scales;
    private readonly int width;
    private readonly int height;
    private readonly int bands;
    private readonly int[] samples;

    internal SampleGrid(int gridWidth, int gridHeight, int bandCount, int[] levels) {
        width = gridWidth;
        height = gridHeight;
        bands = bandCount;
        scales = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(levels, level => (double)level));
        // One int per band per pixel; 3 bands of 4×2 pixels need 24 ints.
        samples = new int[bandCount * gridWidth * gridHeight];
    }

    internal int Width() {
        return width;
    }

    internal int Height() {
        return height;
    }

    public int Bands() {
        return bands;
    }

    internal int[] Samples() {
        return samples;
    }

    public int[] GetBand(int band) {
        // Any index outside 0..Bands()-1 throws.
        if (band < 0 || band >= Bands()) throw new System.ArgumentOutOfRangeException("component");
        int count = Width() * Height();
        int[] result = new int[count];
        // Band 1 of a 3-band grid reads indices 1, 4, 7 and so on, one per pixel.
        int index = band;
        for (int i = 0; i < count; i++) {
            result[i] = Samples()[index];
            index += Bands();
        }
        return result;
    }

    internal void SetBlock(int x, int y, int stride, int[] values) {
        // Pixel (x, y) starts at Bands()*(x + y*stride), with stride counted in pixels. For 3
        // bands, stride 10 and (2, 1) that is index 36. A copy running past the end throws.
        System.Array.Copy(values, 0, Samples(), Bands() * (x + y * stride), values.Length);
    }

    private static byte[] ToBytes(int gridWidth, int gridHeight, int bandCount, double[] factors, int[] values) {
        int total = bandCount * gridWidth * gridHeight;
        // One band gives one byte per sample; three or four bands give four bytes per pixel.
        byte[] result = new byte[bandCount == 1 ? total : 4 * gridWidth * gridHeight];
        int src;
        int dst;
        int index;
        switch (bandCount) {
            case 1:
                {
                    double scale = factors[0];
                    src = 0;
                    dst = 0;
                    while (src < total) {
                        // Scaled sample cast to byte, dropping the fraction: scale 0.5 on 301
                        // gives 150.
                        byte value = (byte)(scale * values[src++]);
                        result[dst++] = value;
                    }
                    break;
                }
            case 3:
                {
                    double scale0 = factors[0];
                    double scale1 = factors[1];
                    double scale2 = factors[2];
                    index = 0;
                    dst = 0;
                    // Each pixel consumes three samples and writes four bytes, the fourth fixed at
                    // 255.
                    while (index < total) {
                        result[dst++] = (byte)(scale0 * values[index++]);
                        result[dst++] = (byte)(scale1 * values[index++]);
                        result[dst++] = (byte)(scale2 * values[index++]);
                        result[dst++] = 255;
                    }
                    break;
                }
            case 4:
                {
                    double scale0 = factors[0];
                    double scale1 = factors[1];
                    double scale2 = factors[2];
                    double scale3 = factors[3];
                    src = 0;
                    dst = 0;
                    while (src < total) {
                        result[dst++] = (byte)(scale0 * values[src++]);
                        result[dst++] = (byte)(scale1 * values[src++]);
                        result[dst++] = (byte)(scale2 * values[src++]);
                        result[dst++] = (byte)(scale3 * values[src++]);
                    }
                    break;
                }
            default:
                // Band counts other than 1, 3 and 4 throw.
                throw new System.ArgumentOutOfRangeException("decodeFromFileZeroTo255", string.Format("This decode routine cannot handle {0} components.", bandCount));
        }
        return result;
    }
}
