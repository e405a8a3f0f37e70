/// <summary>
/// Blends a fixed opacity, read from the layout once at construction, into the one-byte pixels of a
/// PaddedRasterBuffer, for horizontal runs, run-coded coverage rows, vertical columns and
/// rectangles. Each write method returns at once when the opacity is 0 and stores 255 directly when
/// the effective value is 255. Otherwise each pixel becomes the value plus the old pixel passed
/// through ColorMath.MultiplyScaled with an inverse weight computed from 256 and that value. Start
/// positions come from ComputeIndex, and lower rows are reached by adding Stride.
/// </summary>
internal sealed class MaskedRowWriter : FrameRenderer {
    private PaddedRasterBuffer buffer;

    private byte opacity;

    public MaskedRowWriter(PaddedRasterBuffer buffer, TextLayout3 layout) {
        this.buffer = buffer;
        opacity = layout.GetOpacity();
    }

    public PaddedRasterBuffer GetBuffer() {
        return buffer;
    }

    /// <summary>
    /// Fills count consecutive pixels on row y, starting at x; a count of zero or less writes
    /// nothing.
    /// </summary>
    public override void WriteRun(int x, int y, int count) {
        if (opacity == 0) {
            return;
        }
        int index;
        byte[] pixels = buffer.PixelData();
        index = buffer.ComputeIndex(x, y);
        if (opacity == 255) {
            while (count-- > 0) {
                pixels[index++] = 255;
            }
            return;
        }
        int i;
        int inverse = 256 - ColorMath.AddOne(opacity);
        int value = opacity;
        for (i = 0; i < count; i++) {
            pixels[index] = (byte)(value + ColorMath.MultiplyScaled(pixels[index], inverse));
            index++;
        }
    }

    /// <summary>
    /// runs holds run lengths ended by a zero entry, and alphas holds the matching coverage at the
    /// same index. Each run's alpha is first scaled by the opacity, so the direct 255 path needs
    /// both values to be 255.
    /// </summary>
    public override void WriteIndexedRow(int x, int y, byte[] alphas, short[] runs) {
        if (opacity == 0) {
            return;
        }
        int runIndex, index, runLength, i, j;
        byte[] pixels = buffer.PixelData();
        index = buffer.ComputeIndex(x, y);
        int value = opacity;
        runIndex = 0;
        while (true) {
            runLength = runs[runIndex];
            if (runLength == 0) {
                return;
            }
            byte alpha = alphas[runIndex];
            if (alpha == 255 && value == 255) {
                for (j = 0; j < runLength; j++) {
                    pixels[index + j] = 255;
                }
            } else {
                int scaled = ColorMath.MultiplyScaled(value, ColorMath.AddOne(alpha));
                int inverse = 256 - scaled;
                for (i = 0; i < runLength; i++) {
                    pixels[index + i] = (byte)(scaled + ColorMath.MultiplyScaled(pixels[index + i], inverse));
                }
            }
            index += runLength;
            // When GetEnabled is true, runs and alphas are read only at each run's first position,
            // so a run of 3 at index 0 makes the next read index 3. Otherwise entries are read one
            // after another.
            if (GetEnabled()) {
                runIndex += runLength;
            } else {
                runIndex++;
            }
        }
    }

    /// <summary>
    /// Writes count pixels down one column, moving by Stride each step, using one alpha combined
    /// with the opacity.
    /// </summary>
    public override void WriteSingle(int x, int y, int count, byte alpha) {
        if (opacity == 0 || alpha == 0) {
            return;
        }
        int index;
        byte[] pixels = buffer.PixelData();
        index = buffer.ComputeIndex(x, y);
        byte value;
        int i, j;
        int stride = buffer.Stride();
        value = (byte)ColorMath.MultiplyScaled(opacity, ColorMath.AddOne(alpha));
        if (value == 255) {
            for (i = 0; i < count; i++) {
                pixels[index] = 255;
                index += stride;
            }
            return;
        }
        int inverse = 256 - ColorMath.AddOne(value);
        for (j = 0; j < count; j++) {
            pixels[index] = (byte)(value + ColorMath.MultiplyScaled(pixels[index], inverse));
            index += stride;
        }
    }

    public override void WriteRepeated(int x, int y, int width, int height) {
        if (opacity == 0) {
            return;
        }
        int index, i, j;
        byte[] pixels = buffer.PixelData();
        index = buffer.ComputeIndex(x, y);
        byte value = opacity;
        if (value == 255) {
            // The height is decremented before each row, so height 2 writes two rows and a zero or
            // negative height writes none.
            while ((height = height - 1) >= 0) {
                for (j = 0; j < width; j++) {
                    pixels[index + j] = 255;
                }
                index += buffer.Stride();
            }
            return;
        }
        int inverse = 256 - ColorMath.AddOne(value);
        while ((height = height - 1) >= 0) {
            for (i = 0; i < width; i++) {
                pixels[index + i] = (byte)(value + ColorMath.MultiplyScaled(pixels[index + i], inverse));
            }
            index += buffer.Stride();
        }
    }
}
