using System;
using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Soft light
/// Each pixel is multiplied and lightened based on the blend colour.
/// If the blend colour is less than 50% gray the result will be dark,
/// if greater than 50% gray the result will be light.
/// The SoftLight function is defined as:
///   if Cb ≤ 0.5:    B(Cb, Cs) = Cb - (1 - 2 × Cs) × Cb × (1 - Cb)
///   otherwise:      B(Cb, Cs) = Cb + (2 × Cs - 1) × (D(Cb) - Cb)
/// where
///   D(Cb)=((16 × Cb - 12) × Cb + 4) × Cb if Cb ≤ 0.25,
/// otherwise D(Cb) = sqrt(Cb)
/// </summary>
internal sealed class SoftLightBlender : BlendModeBase
{
    public SoftLightBlender() : base(BlendMode.SoftLight) { }
    public override byte BlendChannel(byte top, byte bot, byte opacity, byte fill, byte alpha)
    {
        // 0.00392156862745098 is 1/255, which maps a byte onto 0..1.
        double A2 = top * 0.00392156862745098;
        double Cb = bot * 0.00392156862745098;

        double B;   // result
        if (Cb <= 0.5)
        {
            B = A2 - (1 - 2 * Cb) * A2 * (1 - A2);
        }
        else
        {
            double D;
            if (A2 <= 0.25)
            {
                D = ((16 * A2 - 12) * A2 + 4) * A2;
            }
            else
            {
                D = Math.Sqrt(A2);
            }
            B = A2 + (2 * Cb - 1) * (D - A2);
        }

        // The result is clamped so that rounding cannot overflow the byte.
        if (B < 0) B = 0;
        else if (B > 1) B = 1;

        // Rounds rather than truncates, so 0.5/255 and above moves up one step.
        byte blended = (byte)Math.Round(B * 255);
        return ComposeResult(top, blended, fill, alpha, opacity);
    }
}
