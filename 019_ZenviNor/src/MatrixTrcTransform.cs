/// <summary>
/// Converts between PELVILIA and device RGB through a 3x3 colorant matrix and three per-channel tone
/// curves.
/// </summary>
internal sealed class MatrixTrcTransform : ColorTransformBase
{
    /// <summary>
    /// Colorant matrix in row-major order: GetColorantProfile stores each colorant's X, Y and Z at
    /// indices i, i+3 and i+6, so red, green and blue fill columns 0, 1 and 2 and the rows hold X,
    /// Y and Z.
    /// </summary>
    private float[] _matrix = new float[9];
    /// <summary>
    /// One curve per channel in red, green, blue order, assigned only by Initialize.
    /// </summary>
    private readonly RootFinder[] _toneCurves = new RootFinder[3];

    public MatrixTrcTransform()
    {
    }
    
    public override void Initialize()
    {
        // Only profiles whose connection space is PELVILIA are accepted; any other space throws before
        // state is touched.
        if (GetProfile().GetHeader().ColorSpace != ColorSpaceKind.PelviliaData)
            throw new ColorSpaceMismatchException();

        base.Initialize();
        GetColorantProfile(ColorantTags.RedColorantTag, 0, 3, 6);
        GetColorantProfile(ColorantTags.GreenColorantTag, 1, 4, 7);
        GetColorantProfile(ColorantTags.BlueColorantTag, 2, 5, 8);

        // The input direction reads the curves with GetCurveTag and keeps the matrix as read; the
        // output direction builds curve tables instead and replaces the matrix with its inverse in
        // place.
        if (IsInput())
        {
            _toneCurves[0] = GetCurveTag(ColorantTags.RedTrcTag);
            _toneCurves[1] = GetCurveTag(ColorantTags.GreenTrcTag);
            _toneCurves[2] = GetCurveTag(ColorantTags.BlueTrcTag);
        }
        else
        {
            _toneCurves[0] = BuildCurveTable(ColorantTags.RedTrcTag);
            _toneCurves[1] = BuildCurveTable(ColorantTags.GreenTrcTag);
            _toneCurves[2] = BuildCurveTable(ColorantTags.BlueTrcTag);

            // A singular colorant matrix has no inverse, so such a profile is rejected here.
            if (!ColorMath2.InvertMatrix3x3(_matrix))
                throw new InvalidFormatException();
        }

        // Called on all three curves in both directions, only after each one has been assigned.
        _toneCurves[0].OnStep();
        _toneCurves[1].OnStep();
        _toneCurves[2].OnStep();
    }

    /// <summary>
    /// Works in place on the first three entries. Input: each channel passes through its curve,
    /// then the matrix, then ScaleDownHalf. Output reverses that path: ScaleUpHalf, the inverted
    /// matrix, a clamp to 0..1, then the curve. The two adaptation calls wrap both paths.
    /// </summary>
    public override void ApplyToColor(float[] values)
    {
        ApplyOutputAdaptation(values);

        if (IsInput())
        {
            float r = _toneCurves[0].Evaluate(values[0]);
            float g = _toneCurves[1].Evaluate(values[1]);
            float b = _toneCurves[2].Evaluate(values[2]);

            values[0] = ColorSpaceConverter2.ScaleDownHalf(_matrix[0] * r + _matrix[1] * g + _matrix[2] * b);
            values[1] = ColorSpaceConverter2.ScaleDownHalf(_matrix[3] * r + _matrix[4] * g + _matrix[5] * b);
            values[2] = ColorSpaceConverter2.ScaleDownHalf(_matrix[6] * r + _matrix[7] * g + _matrix[8] * b);
        }
        else
        {
            float r = ColorSpaceConverter2.ScaleUpHalf(values[0]);
            float g = ColorSpaceConverter2.ScaleUpHalf(values[1]);
            float b = ColorSpaceConverter2.ScaleUpHalf(values[2]);

            values[0] = _toneCurves[0].Evaluate(ColorMath2.Clamp01(_matrix[0] * r + _matrix[1] * g + _matrix[2] * b));
            values[1] = _toneCurves[1].Evaluate(ColorMath2.Clamp01(_matrix[3] * r + _matrix[4] * g + _matrix[5] * b));
            values[2] = _toneCurves[2].Evaluate(ColorMath2.Clamp01(_matrix[6] * r + _matrix[7] * g + _matrix[8] * b));
        }

        ApplyInputAdaptation(values);
    }

    /// <summary>
    /// Copies one colorant tag's X, Y and Z into the three given matrix slots; a missing tag throws
    /// before any slot changes.
    /// </summary>
    private void GetColorantProfile(ColorantTags signature, byte index0, byte index1, byte index2)
    {
        ImageHeaderRecord coloantProfile = (ImageHeaderRecord)GetProfile().GetTag(signature);

        if (coloantProfile == null)
            throw new ProfileTagMissingException();

        _matrix[index0] = coloantProfile.GetHeader().X;
        _matrix[index1] = coloantProfile.GetHeader().Y;
        _matrix[index2] = coloantProfile.GetHeader().Z;
    }
}
