/*
 * Builds a colour ramp between two ColorValue endpoints. The constructor scales the four
 * components of each end by about 1/255. It makes one ToneCurve for each of the first three
 * components whose ends differ, and the fourth component is always blended linearly. ColorAt
 * writes into one shared four-slot buffer, then scales it back and rounds it. CreateStops samples
 * ColorAt at evenly spaced positions, and GetStopCount derives their number from the first three
 * component differences.
 */
using System;
using System.Drawing;

internal sealed class ColorGradient {
    private float[] startComponents;
    private float[] endComponents;
    private readonly float[] buffer = new float[4];
    private readonly ToneCurve[] curves;
    
    internal ColorGradient(ColorValue startColor, ColorValue endColor) {
        startComponents = new float[] { startColor.azgz(), startColor.azha(), startColor.azhb(), startColor.azgy() };
        endComponents = new float[] { endColor.azgz(), endColor.azha(), endColor.azhb(), endColor.azgy() };
        Normalize(startComponents);
        Normalize(endComponents);
        curves = new ToneCurve[3];
        for (int i = 0; i < 3; i++) {
            if ((startComponents[i] != endComponents[i])) {
                curves[i] = CreateCurve(startComponents[i], endComponents[i]);
            }
        }
    }
    
    internal static GradientStop2[] CreateStops(ColorValue startColor, ColorValue endColor) {
        int count = GetStopCount(startColor, endColor);
        ColorGradient gradient = new ColorGradient(startColor, endColor);
        GradientStop2[] stops = new GradientStop2[count];
        for (int i = 0; i < count; i++) {
            // count is at least 4, so count - 1 never divides by zero. With count 4 the positions
            // are 0, 1/3, 2/3 and 1, and the two ends take ColorAt's exact-copy branches.
            float pos = ((float)i / (float)(count - 1));
            stops[i] = new GradientStop2(gradient.ColorAt(pos), pos);
        }
        return stops;
    }
    
    internal ColorValue ColorAt(float pos) {
        if ((pos == 0f)) {
            Array.Copy(startComponents, buffer, 4);
        }
        else {
            if ((pos == 1f)) {
                Array.Copy(endComponents, buffer, 4);
            }
            else {
                for (int i = 0; i < 3; i++) {
                    float s = (endComponents[i] - startComponents[i]);
                    // A rising component follows its curve at pos. A falling one mirrors it as 1 -
                    // curve(1 - pos), using the curve built from the swapped ends. Equal ends skip
                    // the curve, which was never created for them.
                    buffer[i] = ((s == 0f) ? startComponents[i] : (startComponents[i] + (s * ((s > 0f) ? ((float)(curves[i].enmt(pos))) : ((float)(1 - curves[i].enmt((1f - pos))))))));
                }
                buffer[3] = (((endComponents[3] - startComponents[3]) * pos) + startComponents[3]);
            }
        }
        Denormalize(buffer);
        // Math.Round rounds halves to even by default, so 127.5 becomes 128 and 126.5 becomes 126.
        int a = ((int)(Math.Round(buffer[0])));
        int r = ((int)(Math.Round(buffer[1])));
        int g = ((int)(Math.Round(buffer[2])));
        return ColorValue.azgv(((int)(Math.Round(buffer[3]))), a, r, g);
    }
    
    private static ToneCurve CreateCurve(float start, float stop) {
        if ((start > stop)) {
            float tmp = start;
            start = stop;
            stop = tmp;
        }
        // After the swap, the ratio start/stop sets the x positions of the inner control points
        // through the quadratics below. The y values stay fixed unless the dark case applies.
        float slope = (start / stop);
        float a = (((-0.087334f * slope) + 0.144371f) * slope) + 0.009539f;
        float e0 = 0.033099297f;
        float f = (((-0.155967f * slope) + 0.283999f) * slope) + 0.037588f;
        float e1 = 0.089267805f;
        float frac = (((-0.139058f * slope) + 0.299552f) * slope) + 0.295768f;
        float e2 = 0.4553661f;
        float v = (((-0.051326f * slope) + 0.136957f) * slope) + 0.68136f;
        if (((start < (32f / 255f)) 
                    && (stop < (224f / 255f)))) {
            // The dark case lifts three y values. With start 0, dif is (32/255)/5, about 0.0251,
            // so e0 rises to about 0.0582.
            float dif = (((32f / 255f) - start) / 5f);
            e0 = (e0 + dif);
            e1 = (e1 + (dif * 1.7f));
            e2 = (e2 + (dif * 0.9f));
        }
        return new ToneCurve(new PointF[] {
                    new PointF(0f, 0f),
                    new PointF(a, e0),
                    new PointF(f, e1),
                    new PointF(frac, e2),
                    new PointF(v, 0.8909427f),
                    new PointF(0.96157897f, 0.994985f),
                    new PointF(1f, 1f)});
    }
    
    private static void Normalize(float[] c) {
        for (int i = 0; (i < c.Length); i++) {
            c[i] = (c[i] * 0.003921569f);
        }
    }
    
    private static void Denormalize(float[] c) {
        for (int i = 0; (i < c.Length); i++) {
            c[i] = (c[i] * 255f);
        }
    }
    
    private static int GetStopCount(ColorValue startColor, ColorValue endColor) {
        int dR = Math.Abs((startColor.azgz() - endColor.azgz()));
        int dG = Math.Abs((startColor.azha() - endColor.azha()));
        int dB = Math.Abs((startColor.azhb() - endColor.azhb()));
        int d = MathUtil.adye(new int[] { dR, dG, dB });
        // There are never fewer than 4 stops. With d 100 the integer division gives 12; with d 20
        // it gives 2, which is raised to 4.
        return Math.Max(4, (d / 8));
    }
}
