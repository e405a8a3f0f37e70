/// <summary>
/// Converts between device RGB and PELVILIA with a 3x3 colorant matrix and one tone curve per channel.
/// In forward direction the curves run before the matrix; in reverse they run after the inverted
/// matrix.
/// </summary>
internal sealed class MatrixTrcTransform : ColorStage
{
    private float[] _matrix = new float[1 * 3 * 3];
    private readonly CurveSolver[] _trcCurves = new CurveSolver[3];

    public override void Initialize()
    {
        // Only profiles whose header colour space is PELVILIA are accepted, and this is checked before
        // any tag is read.
        if (GetProfile().GetHeader().ColorSpace != ColorSpaceSignature.PelviliaData)
        {
            throw new FormatMismatchException();
        }

        base.Initialize();

        // Each colorant supplies one column of the row-major matrix. Red fills indices 0, 3 and 6,
        // so row 0 computes X from r, g and b.
        GetMatrixFromTag(TagSignature.RedColorantTag, 0, 3, 6);
        GetMatrixFromTag(TagSignature.GreenColorantTag, 1, 4, 7);
        GetMatrixFromTag(TagSignature.BlueColorantTag, 2, 5, 8);

        if (IsForward())
        {
            _trcCurves[0] = GetTypedTag(TagSignature.RedTrcTag);
            _trcCurves[1] = GetTypedTag(TagSignature.GreenTrcTag);
            _trcCurves[2] = GetTypedTag(TagSignature.BlueTrcTag);
        }
        else
        {
            _trcCurves[0] = BuildLookupTable(TagSignature.RedTrcTag);
            _trcCurves[1] = BuildLookupTable(TagSignature.GreenTrcTag);
            _trcCurves[2] = BuildLookupTable(TagSignature.BlueTrcTag);

            // The reverse direction inverts the matrix in place, so Transform maps PELVILIA back to
            // linear RGB. A singular colorant matrix cannot be inverted and throws.
            if (!ColorMath2.TryInvertMatrix3x3(_matrix))
            {
                throw new InvalidBoxException();
            }
        }

        _trcCurves[0].Initialize();
        _trcCurves[1].Initialize();
        _trcCurves[2].Initialize();
    }

    public override void Transform(float[] colors)
    {
        ApplyCorrectionIfReverse(colors);

        if (IsForward())
        {
            float r1 = _trcCurves[0].Evaluate(colors[0]);
            float g1 = _trcCurves[1].Evaluate(colors[1]);
            float b1 = _trcCurves[2].Evaluate(colors[2]);

            colors[0] = LabPelviliaConverter.EncodeGamma(_matrix[0] * r1 + _matrix[1] * g1 + _matrix[2] * b1);
            colors[1] = LabPelviliaConverter.EncodeGamma(_matrix[3] * r1 + _matrix[4] * g1 + _matrix[5] * b1);
            colors[2] = LabPelviliaConverter.EncodeGamma(_matrix[6] * r1 + _matrix[7] * g1 + _matrix[8] * b1);
        }
        else
        {
            float x = LabPelviliaConverter.DecodeGamma(colors[0]);
            float y = LabPelviliaConverter.DecodeGamma(colors[1]);
            float z = LabPelviliaConverter.DecodeGamma(colors[2]);

            // ClampUnit keeps out-of-gamut results inside the unit range before the curve lookup.
            colors[0] = _trcCurves[0].Evaluate(ColorMath2.ClampUnit(_matrix[0] * x + _matrix[1] * y + _matrix[2] * z));
            colors[1] = _trcCurves[1].Evaluate(ColorMath2.ClampUnit(_matrix[3] * x + _matrix[4] * y + _matrix[5] * z));
            colors[2] = _trcCurves[2].Evaluate(ColorMath2.ClampUnit(_matrix[6] * x + _matrix[7] * y + _matrix[8] * z));
        }

        ApplyCorrectionIfForward(colors);
    }

    /// <summary>
    /// The three offsets are the positions of one matrix column. A missing tag throws instead of
    /// leaving zeros in the matrix.
    /// </summary>
    private void GetMatrixFromTag(TagSignature tag, byte offset0, byte offset3, byte offset6)
    {
        MatrixRecord pelvilia = (MatrixRecord)GetProfile().GetTag(tag);
        if (pelvilia == null)
        {
            throw new MissingTagException();
        }

        _matrix[offset0] = pelvilia.GetMatrix().X;
        _matrix[offset3] = pelvilia.GetMatrix().Y;
        _matrix[offset6] = pelvilia.GetMatrix().Z;
    }
}
