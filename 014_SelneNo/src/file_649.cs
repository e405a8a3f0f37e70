/// <summary>
/// Holds two unrelated types. CmykToGrayscaleConverter2 reduces 4-byte CMYK pixels to one gray byte
/// each, through an RGB step and Rec. 709 weights. TextLineMetricsProvider supplies per-character
/// size factors for text measurement. Its constructor pads the renderer's factor list with zeros at
/// line breaks so the list lines up with the formatted text. GetTargetRenderer then returns the
/// padded list, and MeasureShape scales one factor by the inverse of the X scale.
/// </summary>
internal sealed class CmykToGrayscaleConverter2 : PixelConverter2
{
    public CmykToGrayscaleConverter2()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;

            for (int column = 0; column < width; column++)
            {
                // cmyk values (0..1)
                double cyan = 1d - source[sourceIndex++] / 255d;
                double magenta = 1d - source[sourceIndex++] / 255d;
                double yellow = 1d - source[sourceIndex++] / 255d;
                double black = 1d - source[sourceIndex++] / 255d;

                // rgb values (0..255)
                double red = System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                // The bytes are inverted on reading, so each channel equals its stored byte times
                // the black byte divided by 255. Bytes of 255 and 255 give 255, and a black byte
                // of 0 gives 0 whatever the other channels hold.
                double green = System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                double blue = System.Math.Max(0d, System.Math.Min(255d, 255d * (1d - yellow) * (1d - black)));

                // The Rec. 709 weights sum to 1, which keeps the gray byte within 0-255; the cast
                // truncates.
                destination[destinationIndex++] = (byte)((0.2126 * red) + (0.7152 * green) + (0.0722 * blue));
            }
        }
    }
}

internal sealed partial class TextLineMetricsProvider : CanvasResizer
{
    /// <summary>
    /// The factor list is prepared here, so every later measurement sees the padded list whenever
    /// one was needed.
    /// </summary>
    public TextLineMetricsProvider(LoadContext2 raster) : base(raster)
    {
        this.CreateCorrectionFactors();
    }

    [System.Runtime.CompilerServices.SpecialName]

    protected override ObjectArrayList GetTargetRenderer()
    {
        // Falls back to the base renderer while no padded list exists. CreateCorrectionFactors
        // relies on this when it reads the original factors.
        return this.dashArrayCorrectionFactors ?? base.GetTargetRenderer();
    }

    protected override SelneNo.SizeF MeasureShape(int index, GlyphRunBounds bounds)
    {
        SelneNo.SizeF value;
        value = default(SelneNo.SizeF);
        float scale = AffineMatrixUtils.GetScaleX(this.matrix);
        float val = 1f / scale;
        float num = this.GetTargetRenderer().GetFloat(index) * val;
        // If the X scale from AffineMatrixUtils equals the matrix's ScaleX, the scaled factor
        // becomes the width; otherwise it becomes the height. The other dimension stays 0.
        if (scale == this.matrix.ScaleX)
        {
            value.Width = num;
        }
        else
        {
            value.Height = num;
        }

        return value;
    }

    /// <summary>
    /// Padding is needed only when the text has more characters than there are factors. Example:
    /// text "ab\ncd" with 4 factors expects 1 break and yields f0, f1, 0, f2, f3.
    /// </summary>
    private void CreateCorrectionFactors()
    {
        string text = this.GetFormattedText();
        ObjectArrayList factors = this.GetTargetRenderer();
        if (text.Length <= factors.Count())
        {
            return;
        }

        float[] dataArray = new float[text.Length];
        int expectedBreaks = text.Length - factors.Count();
        int breakCount = 0;

        for (int position = 0; position < text.Length; position++)
        {
            if (IsLineBreak(text[position]))
            {
                dataArray[position] = 0f;
                breakCount++;
            }
            else
            {
                dataArray[position] = factors.GetFloat(position - breakCount);
            }
        }

        // If the break count differs from the shortfall, the list cannot be aligned. The exception
        // is thrown before the padded list is stored.
        if (expectedBreaks != breakCount)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522695964));
        }

        this.dashArrayCorrectionFactors = new ObjectArrayList(new object[] { dataArray });
    }

    /// <summary>
    /// Only LF and CR count, so a CR LF pair counts as two breaks, each padded with its own zero.
    /// </summary>
    private static bool IsLineBreak(int c)
    {
        const int LineFeed = 0x0A;
        const int CarriageReturn = 0x0D;

        return c == LineFeed || c == CarriageReturn;
    }
}
