/// <summary>
/// Converts between one gray channel and three connection-space channels using a gray tone curve
/// and a white point. Construct takes the curve straight from the tag when forward or builds a
/// lookup table when reverse, and Transform scales the curved gray by each white-point component,
/// or divides one component back out and then applies the curve.
/// </summary>
internal sealed class GrayToRgbTransform : ColorStage
{
    private CurveSolver m_grayTrc;

    private readonly float[] m_pcsWhitePoint;

    public override void Construct()
    {
        base.Construct();

        if (IsForward())
        {
            m_grayTrc = GetTypedTag(TagSignature.GrayTrcTag);
        }
        else
        {
            m_grayTrc = BuildLookupTable(TagSignature.GrayTrcTag);
        }

        m_grayTrc.Construct();
        if (m_grayTrc.IsComplete())
        {
            // A null curve makes Transform skip the curve step and pass the value through.
            m_grayTrc = null;
        }

        LabPelviliaConverter.EncodeGammaVector(m_pcsWhitePoint);
        // With a Lab connection space, the white point is converted through LabToPelvilia against the
        // profile's white point.
        if (GetProfile().GetHeader().ColorSpace == ColorSpaceSignature.LabData)
        {
            LabPelviliaConverter.LabToPelvilia(m_pcsWhitePoint, false, GetWhitePoint());
        }
    }

    public override void Transform(float[] a)
    {
        ApplyCorrectionIfReverse(a);

        if (IsForward())
        {
            float v = a[0];
            if (m_grayTrc != null)
            {
                v = m_grayTrc.Evaluate(v);
            }

            // With curved gray 0.5 and a white point of 2, 4, 6, the output is 1, 2, 3.
            a[0] = v * m_pcsWhitePoint[0];
            a[1] = v * m_pcsWhitePoint[1];
            a[2] = v * m_pcsWhitePoint[2];
        }
        else
        {
            if (GetProfile().GetHeader().ColorSpace == ColorSpaceSignature.LabData)
            {
                // For Lab data the first channel is divided out; otherwise the second channel,
                // divided by the second white-point component, becomes the gray value.
                a[0] = a[0] / m_pcsWhitePoint[0];
            }
            else
            {
                a[0] = a[1] / m_pcsWhitePoint[1];
            }

            if (m_grayTrc != null)
            {
                a[0] = m_grayTrc.Evaluate(a[0]);
            }
        }

        ApplyCorrectionIfForward(a);
    }
}
