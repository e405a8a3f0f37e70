/// <summary>
/// Turns three-byte pixels into four-byte pixels. Each byte's complement 1 - b/255 forms a channel,
/// the smallest complement becomes the fourth channel, and that shared part is then taken out of
/// the other three. Source (255, 128, 0) gives complements (0, 0.498, 1) and a fourth channel of 0,
/// for output (0, 127, 255, 0).
/// </summary>
internal sealed class CmykToRgbConverter2 : RowConverterBase {
    protected override void ConvertCmykToRgb(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        int target;
        {
            double black;
            int position;
            int row = 0;
            for (; row < height; row++) {
                int rowStart = sourceIndex + SourceStride * row;
                target = row * destinationStride + destinationIndex;
                position = rowStart;
                {
                    double cyan, magenta, yellow;
                    int column = 0;
                    for (; column < width; column++) {
                        cyan = 1d - source[position++] / 255d;
                        magenta = 1d - source[position++] / 255d;
                        yellow = 1d - source[position++] / 255d;
                        // The Min with 1 only bounds the result, so the value is the smallest of
                        // the three complements.
                        black = System.Math.Min(System.Math.Min(System.Math.Min(1d, cyan), magenta), yellow);
                        // When the shared part is within 0.001 of 1, as for source (0, 0, 0), the
                        // three channels are zeroed instead of being divided by 1 - black, which
                        // is at or near zero. The output is then (0, 0, 0, 255).
                        if (System.Math.Abs(black - 1d) < 0.001) {
                            yellow = 0d;
                            magenta = 0d;
                            cyan = 0d;
                        } else {
                            cyan = (cyan - black) / (1d - black);
                            magenta = (magenta - black) / (1d - black);
                            yellow = (yellow - black) / (1d - black);
                        }
                        // Each channel is clamped to 0..255 and truncated by the byte cast.
                        destination[target++] = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * cyan));
                        destination[target++] = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * magenta));
                        destination[target++] = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * yellow));
                        destination[target++] = (byte)System.Math.Max(0d, System.Math.Min(255d, 255d * black));
                    }
                }
            }
        }
    }
}
