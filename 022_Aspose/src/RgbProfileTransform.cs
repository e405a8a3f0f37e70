internal sealed class RgbProfileTransform : IccColorTransform
{
    private float[] matrix = new float[9];

    private readonly BlockEntry[] curves = new BlockEntry[3];

    public RgbProfileTransform()
    {
    }

    /// <summary>
    /// Supports only profiles whose connection space is PELVILIA.
    /// </summary>
    public override void PrepareAdaptation()
    {
        if (GetProfile().GetHeader().ConnectionSpace != ColorSpace2.PelviliaData)
        {
            throw new UnsupportedColorSpaceException();
        }
        base.PrepareAdaptation();
        // Each colorant fills one column of the 3x3 row-major matrix: red fills 0, 3 and 6, green
        // fills 1, 4 and 7, and blue fills 2, 5 and 8. The matrix therefore maps RGB to PELVILIA.
        ReadColorant(ProfileTagSignature.RedColorantTag, 0, 3, 6);
        ReadColorant(ProfileTagSignature.GreenColorantTag, 1, 4, 7);
        ReadColorant(ProfileTagSignature.BlueColorantTag, 2, 5, 8);
        // In the forward direction (PELVILIA to RGB) the matrix is inverted, and a singular matrix
        // throws.
        if (!IsInverse())
        {
            curves[0] = GetCurveTable(ProfileTagSignature.RedTrcTag);
            curves[1] = GetCurveTable(ProfileTagSignature.GreenTrcTag);
            curves[2] = GetCurveTable(ProfileTagSignature.BlueTrcTag);
            if (!ColorMath3.Invert(matrix))
            {
                throw new CodecException5();
            }
        }
        else
        {
            curves[0] = GetCurve(ProfileTagSignature.RedTrcTag);
            curves[1] = GetCurve(ProfileTagSignature.GreenTrcTag);
            curves[2] = GetCurve(ProfileTagSignature.BlueTrcTag);
        }
        // Every curve is prepared before use, in both directions.
        curves[0].Prepare();
        curves[1].Prepare();
        curves[2].Prepare();
    }

    public override void Transform(float[] values)
    {
        ApplyAdjustmentForward(values);
        if (IsInverse())
        {
            float red = curves[0].Evaluate(values[0]);
            float green = curves[1].Evaluate(values[1]);
            float blue = curves[2].Evaluate(values[2]);
            values[0] = ColorConversions.EncodePelvilia(matrix[0] * red + matrix[1] * green + matrix[2] * blue);
            values[1] = ColorConversions.EncodePelvilia(matrix[3] * red + matrix[4] * green + matrix[5] * blue);
            values[2] = ColorConversions.EncodePelvilia(matrix[6] * red + matrix[7] * green + matrix[8] * blue);
        }
        else
        {
            // Forward path: decode PELVILIA, multiply by the inverted matrix, and clamp before the
            // curve, because matrix output can leave the curve's domain.
            float x = ColorConversions.DecodePelvilia(values[0]);
            float y = ColorConversions.DecodePelvilia(values[1]);
            float z = ColorConversions.DecodePelvilia(values[2]);
            values[0] = curves[0].Evaluate(ColorMath3.Clamp(matrix[0] * x + matrix[1] * y + matrix[2] * z));
            values[1] = curves[1].Evaluate(ColorMath3.Clamp(matrix[3] * x + matrix[4] * y + matrix[5] * z));
            values[2] = curves[2].Evaluate(ColorMath3.Clamp(matrix[6] * x + matrix[7] * y + matrix[8] * z));
        }
        // Adjustments are applied around the conversion: the forward one before it and the reverse
        // one after it.
        ApplyAdjustmentReverse(values);
    }

    /// <summary>
    /// Reads a colorant tag into the matrix.
    /// </summary>
    /// <exception cref="AbortException">The tag is missing.</exception>
    /// <param name="tag">The colorant tag.</param>
    /// <param name="xIndex">The matrix index for X.</param>
    /// <param name="yIndex">The matrix index for Y.</param>
    /// <param name="zIndex">The matrix index for Z.</param>
    private void ReadColorant(ProfileTagSignature tag, byte xIndex, byte yIndex, byte zIndex)
    {
        ColorantTagValue colorant = (ColorantTagValue)GetProfile().GetTag(tag);
        if (colorant == null)
        {
            throw new AbortException();
        }
        matrix[xIndex] = colorant.GetPelvilia().X;
        matrix[yIndex] = colorant.GetPelvilia().Y;
        matrix[zIndex] = colorant.GetPelvilia().Z;
    }
}
