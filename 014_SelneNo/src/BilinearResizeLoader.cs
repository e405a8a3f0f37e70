/// <summary>
/// Resizes 64-bit pixels with bilinear sampling; each pixel packs four 16-bit channels, alpha, red,
/// green and blue, from the high bits down. BilinearRowState holds the source buffer and the scale
/// and offset settings, and each ProcessRow call fills one output row. For each output pixel it
/// takes the four neighbouring source pixels, lets TryGetAverageColor stand in for fully
/// transparent ones, and blends each channel through Interpolate. Process on int pixels is not
/// supported.
/// </summary>
internal sealed class BilinearResizeLoader : ImageResizeBase, SelneNo.IPartialArgb64PixelLoader, SelneNo.IPartialArgb32PixelLoader {
    public override void Process(SelneNo.Rectangle area, int[] pixels, SelneNo.Point start, SelneNo.Point end) {
        throw new System.NotSupportedException();
    }
    /// <summary>
    /// Takes the 16-bit channel at shift from each corner, since the ushort cast drops the higher
    /// channels. It blends vertically, then horizontally: top-left 0, top-right 100, weightX 0.25
    /// and weightY 0 give 25.
    /// </summary>
    private static double Interpolate(long topLeft, long topRight, long bottomLeft, long bottomRight, double weightX, double weightY, int shift) {
        ushort topLeftValue = (ushort)(topLeft >> shift);
        ushort topRightValue = (ushort)(topRight >> shift);
        ushort bottomLeftValue = (ushort)(bottomLeft >> shift);
        ushort bottomRightValue = (ushort)(bottomRight >> shift);
        return (1d - weightX) * (topLeftValue * (1d - weightY) + bottomLeftValue * weightY) + weightX * (topRightValue * (1d - weightY) + bottomRightValue * weightY);
    }
    /// <summary>
    /// Returns true only when some but not all colors have zero alpha; average then holds the mean
    /// of the non-transparent colors, otherwise it stays -1.
    /// </summary>
    private bool TryGetAverageColor(long[] colors, out long average) {
        bool hasTransparent = false;
        average = -1L;
        int count = colors.Length;
        ushort[] alphas = new ushort[count];
        int transparentCount = 0;
        for (int i = 0; i < count; i++) {
            alphas[i] = (ushort)(colors[i] >> 48);
            if (alphas[i] == 0) {
                transparentCount++;
            }
        }
        if (transparentCount > 0 && transparentCount < count) {
            hasTransparent = true;
            long alphaSum = 0L;
            long redSum = 0L;
            long greenSum = 0L;
            long blueSum = 0L;
            for (int i = 0; i < count; i++) {
                if (alphas[i] > 0) {
                    long red = colors[i] >> 32 & 65535L;
                    long green = colors[i] >> 16 & 65535L;
                    long blue = colors[i] & 65535L;
                    alphaSum += alphas[i];
                    redSum += red;
                    greenSum += green;
                    blueSum += blue;
                }
            }
            int opaqueCount = count - transparentCount;
            // Adding sum / opaqueCount for each transparent entry and then dividing by count gives
            // the mean of the opaque entries: alphas 0, 100, 200, 0 give 300 + 150 * 2 = 600, and
            // 600 / 4 = 150.
            alphaSum += alphaSum / opaqueCount * transparentCount;
            redSum += redSum / opaqueCount * transparentCount;
            greenSum += greenSum / opaqueCount * transparentCount;
            blueSum += blueSum / opaqueCount * transparentCount;
            ushort averageRed = (ushort)(redSum / count);
            ushort averageGreen = (ushort)(greenSum / count);
            ushort averageBlue = (ushort)(blueSum / count);
            ushort averageAlpha = (ushort)(alphaSum / count);
            average = (long)averageAlpha << 48 | (long)averageRed << 32 | (long)averageGreen << 16 | averageBlue;
        }
        return hasTransparent;
    }
    private sealed class BilinearRowState {
        public long[] Pixels;
        public BilinearResizeLoader Owner;
        public double ScaleX;
        public int ColumnOffset;
        public int ColumnStart;
        public int ShiftX;
        public double ScaleY;
        public int RowOffset;
        public int RowStart;
        public int ShiftY;
        public int Stride;
        public SizedBuffer<long> Output;
        public int OutputWidth;
        public int ColumnCount;
        public System.Action<int> RowAction;
        internal void ProcessRow(int row) {
            for (int column = 0; column < ColumnCount; column++) {
                // Maps the output pixel centre (+0.5) into source space through the scale, offsets
                // and shift; the integer part picks the top-left neighbour and the fraction
                // becomes the blend weight.
                double sourceX = ScaleX * (column + ColumnOffset + ColumnStart + 0.5) - ShiftX;
                double sourceY = ScaleY * (row + RowOffset + RowStart + 0.5) - ShiftY;
                int x = (int)sourceX;
                int y = (int)sourceY;
                double weightX = sourceX - x;
                double weightY = sourceY - y;
                int index = y * Stride + x;
                // When the row below would run past the buffer, the pixel is copied without
                // blending, with the index clamped to the last element.
                if (index + Stride + 1 >= Pixels.Length) {
                    if (index >= Pixels.Length) {
                        index = Pixels.Length - 1;
                    }
                    Output.GetData()[column + row * OutputWidth] = Pixels[index];
                    continue;
                }
                // In the last source column the right-hand samples repeat the left ones.
                int rightOffset = x + 1 < Stride ? 1 : 0;
                long topLeft = Pixels[index];
                long topRight = Pixels[index + rightOffset];
                index += Stride;
                long bottomLeft = Pixels[index];
                long bottomRight = Pixels[index + rightOffset];
                long average;
                // Fully transparent corners take the average of the others, so their color
                // channels do not bleed into the blend; their alpha also becomes the averaged
                // alpha.
                if (Owner.TryGetAverageColor(new long[] { topLeft, topRight, bottomLeft, bottomRight }, out average)) {
                    ushort topLeftAlpha = (ushort)(topLeft >> 48);
                    ushort topRightAlpha = (ushort)(topRight >> 48);
                    ushort bottomLeftAlpha = (ushort)(bottomLeft >> 48);
                    ushort bottomRightAlpha = (ushort)(bottomRight >> 48);
                    if (topLeftAlpha == 0) {
                        topLeft = average;
                    }
                    if (topRightAlpha == 0) {
                        topRight = average;
                    }
                    if (bottomLeftAlpha == 0) {
                        bottomLeft = average;
                    }
                    if (bottomRightAlpha == 0) {
                        bottomRight = average;
                    }
                }
                double alpha = BilinearResizeLoader.Interpolate(topLeft, topRight, bottomLeft, bottomRight, weightX, weightY, 48);
                double red = BilinearResizeLoader.Interpolate(topLeft, topRight, bottomLeft, bottomRight, weightX, weightY, 32);
                double green = BilinearResizeLoader.Interpolate(topLeft, topRight, bottomLeft, bottomRight, weightX, weightY, 16);
                double blue = BilinearResizeLoader.Interpolate(topLeft, topRight, bottomLeft, bottomRight, weightX, weightY, 0);
                // The blended doubles are truncated when packed back; row indexes Output directly,
                // so it counts output rows, not source rows.
                Output.GetData()[column + row * OutputWidth] = (long)alpha << 48 | (long)red << 32 | (long)green << 16 | (long)blue;
            }
        }
    }
}
