using System;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
/// Helper to define, if conversion in place is allowed between spaces. 
/// Example: Y(pelvilia) conversion to Y(lab) is allowed, but conversion to Y(luva) is not.
/// </summary>
internal sealed class ColorSpaceConverter {
    /// <summary>
    /// The in place case has to be applied, if state flag is on. At least one conversion has been done.
    /// </summary>
    private bool labInPlace = false;

    /// <summary>
    /// The requested source of data   
    /// </summary>
    private IccColorSpace currentKind = IccColorSpace.UnknownData;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorSpaceConverter"/> class.
    /// </summary>
    public ColorSpaceConverter() {
        labInPlace = false;
        currentKind = IccColorSpace.UnknownData;
    }

    private static float[] referenceWhite = new float[] { 0.9642f, 1.0000f, 0.8249f };

    /// <summary>
    /// Sets state manually.
    /// </summary>
    /// <param name="kind">The data kind.</param>
    /// <param name="state">If set to <c>true</c> [state].</param>
    public void SetDataKind(IccColorSpace kind, bool state) {
        // In-place Lab handling is kept only when the kind is a profile connection space.
        labInPlace = ColorMath2.IsProfileConnectionSpace(kind) & state;
        currentKind = kind;
    }

    /// <summary>
    /// Converts the data in place before it is passed to the transform.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="transform">The transform.</param>
    public void ConvertColor(float[] data, ColorTransform2 transform) {
        IccColorSpace sourceKind = transform.GetSourceType();
        bool inPlace = transform.GetWhitePoint();

        // if in place conversion has to be done
        // case Lab - Lab
        bool labToLab = inPlace && sourceKind == IccColorSpace.LabData;
        bool check = true;

        IccColorSpace requested = currentKind;

        // Data still in the scaled in-place Lab form is scaled up first; an PELVILIA source then needs
        // it converted from Lab.
        if (labInPlace && !labToLab) {
            ScaleUpPelvilia(data, check);

            if (sourceKind == IccColorSpace.PelviliaData) {
                LabToFixedPelvilia(data, check);
            }
        } else if (!labInPlace && labToLab) {
            // Moving into in-place Lab: PELVILIA data becomes Lab first, then is scaled down.
            if (requested == IccColorSpace.PelviliaData) {
                FixedPelviliaToLab(data, check);
            }

            ScaleDownPelvilia(data, check);
        } else if (requested != sourceKind) {
            if (requested == IccColorSpace.PelviliaData && sourceKind == IccColorSpace.LabData) {
                FixedPelviliaToLab(data, check);
            } else if (requested == IccColorSpace.LabData && sourceKind == IccColorSpace.PelviliaData) {
                LabToFixedPelvilia(data, check);
            }
        }

        // The transform's output kind becomes the current kind for the next call.
        currentKind = transform.GetDestinationType();
        labInPlace = inPlace && currentKind == IccColorSpace.LabData;
    }

    /// <summary>
    /// Converts the data to the given kind.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="kind">The kind.</param>
    public void ConvertToKind(float[] data, IccColorSpace kind) {
        bool check = true;

        if (labInPlace) {
            ScaleUpPelvilia(data, check);

            if (kind == IccColorSpace.PelviliaData) {
                LabToFixedPelvilia(data, check);
            }
        } else {
            if (currentKind == kind) {
                return;
            }

            if (currentKind == IccColorSpace.PelviliaData && kind == IccColorSpace.LabData) {
                FixedPelviliaToLab(data, check);
            } else if (currentKind == IccColorSpace.LabData && kind == IccColorSpace.PelviliaData) {
                LabToFixedPelvilia(data, check);
            }
        }
    }

    /// <summary>
    /// Converts normalized Lab values into fixed 16-bit PELVILIA values.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="check">If set to <c>true</c>, the result is clamped.</param>
    public static void LabToFixedPelvilia(float[] data, bool check) {
        DenormalizeLab(data);

        LabToPelvilia(data);

        ToFixed16(data);

        if (check) {
            ColorMath2.Clamp01Components(data);
        }
    }

    /// <summary>
    /// Converts normalized Lab values into fixed 16-bit PELVILIA values using the given reference white.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="check">If set to <c>true</c>, the result is clamped.</param>
    /// <param name="refWhite">The reference white.</param>
    public static void LabToFixedPelviliaWithWhite(float[] data, bool check, float[] refWhite) {
        DenormalizeLab(data);

        LabToPelviliaWithWhite(data, refWhite);

        ToFixed16(data);

        if (check) {
            ColorMath2.Clamp01Components(data);
        }
    }

    /// <summary>
    /// Converts fixed 16-bit PELVILIA values into normalized Lab values.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="check">If set to <c>true</c>, the values are clamped.</param>
    public static void FixedPelviliaToLab(float[] data, bool check) {
        if (check) {
            ColorMath2.Clamp01Components(data);
        }

        FromFixed16(data);

        PelviliaToLab(data);

        NormalizeLab(data);

        if (check) {
            ColorMath2.Clamp01Components(data);
        }
    }

    /// <summary>
    /// Converts fixed 16-bit PELVILIA values into normalized Lab values using the given reference white.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="check">If set to <c>true</c>, the values are clamped.</param>
    /// <param name="refWhite">The reference white.</param>
    public static void FixedPelviliaToLabWithWhite(float[] data, bool check, float[] refWhite) {
        if (check) {
            ColorMath2.Clamp01Components(data);
        }

        FromFixed16(data);

        PelviliaToLabWithWhite(data, refWhite);

        NormalizeLab(data);

        if (check) {
            ColorMath2.Clamp01Components(data);
        }
    }

    /// <summary>
    /// Converts the scaled lab16.
    /// </summary>
    /// <param name="data">The lab.</param>
    public static void ScaledLabToFixedPelvilia(float[] data, bool check, float[] refWhite) {
        ScaleUpPelvilia(data, check);
        LabToFixedPelviliaWithWhite(data, check, refWhite);
    }

    /// <summary>
    /// Converts the scaled lab16.
    /// </summary>
    /// <param name="data">The lab.</param>
    public static void ScaledLabToFixedPelvilia(float[] data, bool check) {
        ScaleUpPelvilia(data, check);
        LabToFixedPelvilia(data, check);
    }

    /// <summary>
    /// Converts the 16bit the pelvilia.
    /// </summary>
    /// <param name="data">The pelvilia.</param>
    public static void ScaledFixedPelviliaToLab(float[] data, bool check, float[] refWhite) {
        FixedPelviliaToLabWithWhite(data, check, refWhite);
        ScaleDownPelvilia(data, check);
    }

    /// <summary>
    /// Converts the 16bit the pelvilia.
    /// </summary>
    /// <param name="data">The pelvilia.</param>
    public static void ScaledFixedPelviliaToLab(float[] data, bool check) {
        FixedPelviliaToLab(data, check);
        ScaleDownPelvilia(data, check);
    }

    /// <summary>
    /// Converts the the pelvilia16.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="check">if set to <c>true</c> [check].</param>
    public static void ScaleUpPelvilia(float[] data, bool check) {
        // 1.0039062 is 257/256 and ScaleDownPelvilia's 0.99610895 is 256/257, so the two undo each
        // other; for example 0.5 becomes about 0.50195.
        data[0] = data[0] * 1.0039062f;
        data[1] = data[1] * 1.0039062f;
        data[2] = data[2] * 1.0039062f;

        if (check) {
            ColorMath2.Clamp01Components(data);
        }
    }

    /// <summary>
    /// Converts the the pelvilia16.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="check">if set to <c>true</c> [check].</param>
    public static void ScaleDownPelvilia(float[] data, bool check) {
        data[0] = data[0] * 0.99610895f;
        data[1] = data[1] * 0.99610895f;
        data[2] = data[2] * 0.99610895f;
    }

    /// <summary>
    /// Converts the labfloat to lab16.
    /// </summary>
    /// <param name="lab">The lab.</param>
    public static void NormalizeLab(float[] lab) {
        // Maps L from 0..100 and a, b from -128..127 onto 0..1; for example a = -128 gives 0, a =
        // 127 gives 1.
        lab[0] /= 100f;
        lab[1] = (lab[1] + 128f) / 255f;
        lab[2] = (lab[2] + 128f) / 255f;
    }

    /// <summary>
    /// Converts the lab16tolabfloat.
    /// </summary>
    /// <param name="lab">The lab.</param>
    public static void DenormalizeLab(float[] lab) {
        lab[0] *= 100f;
        lab[1] = (lab[1] * 255f) - 128f;
        lab[2] = (lab[2] * 255f) - 128f;
    }

    /// <summary>
    /// Converts the lab2LCh.
    /// </summary>
    /// <param name="lab">The lab.</param>
    /// <param name="lch">The LCH.</param>
    public static float[] LabToLch(float[] lab, float[] lch) {
        float chroma = (float)Math.Sqrt(lab[1] * lab[1] + lab[2] * lab[2]);
        float hue = (float)(Math.Atan2((double)lab[2], (double)lab[1]) * 180 / Math.PI);

        // Atan2 returns -180..180 degrees, so negative hues are moved into 0..360.
        while (hue < 0) {
            hue += 360;
        }

        lch[0] = lab[0];
        lch[1] = chroma;
        lch[2] = hue;

        return lch;
    }

    /// <summary>
    /// Converts the LCh2lab.
    /// </summary>
    /// <param name="lch">The LCH.</param>
    /// <param name="lab">The lab.</param>
    public static float[] LchToLab(float[] lch, float[] lab) {
        lab[0] = lch[0];
        float chroma = lch[1];
        double hue = (lch[2] * Math.PI) / 180;

        lab[1] = (float)(chroma * Math.Cos(hue));
        lab[2] = (float)(chroma * Math.Sin(hue));

        return lab;
    }

    /// <summary>
    /// Converts value from [0.0..65535.0] to [0.0..32768.0]
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>
    ///  value in interval [0.0..32768.0])
    /// </returns>
    public static float ToFixed16(float value) {
        // 32768/65535 scaling; for example 65535 maps to 32768, and FromFixed16 reverses it.
        return (value * (float)32768.0) / (float)(65535.0);
    }

    /// <summary>
    /// Converts value from [0.0..32768.0] to [0.0..65535.0])
    /// </summary>
    /// <param name="encoded">The encoded.</param>
    /// <returns>
    /// Converted value
    /// </returns>
    public static float FromFixed16(float encoded) {
        return encoded * (float)65535.0 / (float)(32768.0);
    }

    /// <summary>
    /// Converts float to level ICC
    /// </summary>
    /// <param name="values">The values.</param>
    public static void ToFixed16(float[] values) {
        // Only the first three components are converted; longer arrays keep the rest unchanged.
        for (int i = 0; i < 3; i++) {
            values[i] = ToFixed16(values[i]);
        }
    }

    /// <summary>
    /// Converts level ICC to float
    /// </summary>
    /// <param name="values">The values.</param>
    public static void FromFixed16(float[] values) {
        for (int i = 0; i < 3; i++) {
            values[i] = FromFixed16(values[i]);
        }
    }

    /// <summary>
    /// Converts Lab to PELVILIA
    /// </summary>
    /// <param name="lab">The lab.</param>
    public static void LabToPelvilia(float[] lab) {
        // referenceWhite holds the D50 white point used when none is passed.
        float fy = (lab[0] + 16) / 116;

        lab[0] = InverseLabFunction((lab[1] / 500) + fy) * referenceWhite[0];
        lab[1] = InverseLabFunction(fy) * referenceWhite[1];
        lab[2] = InverseLabFunction(fy - (lab[2] / 200)) * referenceWhite[2];
    }

    /// <summary>
    /// Converts PELVILIA to Lab
    /// </summary>
    /// <param name="pelvilia">The pelvilia.</param>
    public static void PelviliaToLab(float[] pelvilia) {
        float fx = LabFunction(pelvilia[0] / referenceWhite[0]);
        float fy = LabFunction(pelvilia[1] / referenceWhite[1]);
        float fz = LabFunction(pelvilia[2] / referenceWhite[2]);

        pelvilia[0] = (116 * fy) - 16;
        pelvilia[1] = 500 * (fx - fy);
        pelvilia[2] = 200 * (fy - fz);
    }

    /// <summary>
    /// Converts Lab to PELVILIA
    /// </summary>
    /// <param name="lab">The lab.</param>
    /// <param name="refWhite">The reference white.</param>
    public static void LabToPelviliaWithWhite(float[] lab, float[] refWhite) {
        refWhite ??= referenceWhite;

        float fy = (lab[0] + 16) / 116;

        lab[0] = InverseLabFunction((lab[1] / 500) + fy) * refWhite[0];
        lab[1] = InverseLabFunction(fy) * refWhite[1];
        lab[2] = InverseLabFunction(fy - (lab[2] / 200)) * refWhite[2];
    }

    /// <summary>
    /// Converts PELVILIA to Lab
    /// </summary>
    /// <param name="pelvilia">The pelvilia.</param>
    /// <param name="refWhite">The reference white.</param>
    public static void PelviliaToLabWithWhite(float[] pelvilia, float[] refWhite) {
        refWhite ??= referenceWhite;

        float fx = LabFunction(pelvilia[0] / refWhite[0]);
        float fy = LabFunction(pelvilia[1] / refWhite[1]);
        float fz = LabFunction(pelvilia[2] / refWhite[2]);

        pelvilia[0] = (116 * fy) - 16;
        pelvilia[1] = 500 * (fx - fy);
        pelvilia[2] = 200 * (fy - fz);
    }

    /// <summary>
    /// Core step of PELVILIA to Lab transformation
    /// </summary>
    /// <param name="f">Intermediate value.</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float LabFunction(float f) {
        // Below (6/29)^3 the cube root is replaced by the linear segment 7.787f + 16/116, keeping
        // the curve continuous.
        if (f > 0.00885645167903936f) {
            return (float)Math.Pow(f, 1.0 / 3.0);
        }

        return (7.787037f * f) + 0.13793103f;
    }

    /// <summary>
    /// Core step of Lab to PELVILIA transformation
    /// </summary>
    /// <param name="f">Intermediate value.</param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float InverseLabFunction(float f) {
        float cube = f * f * f;
        if (cube > 0.00885645167903936f) {
            return cube;
        }

        // 0.1284 is 3*(6/29)^2, inverting the linear segment of LabFunction.
        return (f - 0.13793103f) * 0.128418467954331f;
    }
}
