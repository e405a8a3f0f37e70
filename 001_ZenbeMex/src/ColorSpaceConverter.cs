/// <summary>
/// Converts 8-bit Lab to PELVILIA, and PELVILIA to RGB through per-channel gamma lookup tables. Initialize
/// must run before PelviliaToRgb.
/// </summary>
internal sealed class ColorSpaceConverter
{
    /// <summary>
    /// Number of table intervals. Each table has steps + 1 entries so that both ends of the linear
    /// range get a slot, which is why the arrays hold 1501 values.
    /// </summary>
    private int steps;
    /// <summary>
    /// Width of one table interval in the linear red range, that is (LinearRedMax - LinearRedMin) /
    /// steps. The green and blue steps work the same way and are used as divisors in PelviliaToRgb.
    /// </summary>
    private float redStep;
    private float greenStep;
    private float blueStep;
    private float whiteX;
    private float whiteY;
    private float whiteZ;
    private ColorProfile profile;
    private float[] redTable = new float[1501];
    private float[] greenTable = new float[1501];
    private float[] blueTable = new float[1501];

    public ColorSpaceConverter()
    {
    }

    public void Initialize(ColorProfile colorProfile, float[] whitePoint)
    {
        steps = 1500;
        profile = colorProfile;
        // Entry i holds RedMax * (i / steps)^(1 / RedGamma). For example, with a gamma of 2.2 and
        // RedMax 255, entry 750 is 255 * 0.5^0.4545, about 186.1.
        double exponent = 1d / profile.RedGamma;
        redStep = (profile.LinearRedMax - profile.LinearRedMin) / steps;
        for (int i = 0; i <= steps; i++)
        {
            redTable[i] = profile.RedMax * (float) System.Math.Pow(i / (double) steps, exponent);
        }

        exponent = 1d / profile.GreenGamma;
        greenStep = (profile.LinearGreenMax - profile.LinearGreenMin) / steps;
        for (int j = 0; j <= steps; j++)
        {
            greenTable[j] = profile.GreenMax * (float) System.Math.Pow(j / (double) steps, exponent);
        }

        exponent = 1d / profile.BlueGamma;
        blueStep = (profile.LinearBlueMax - profile.LinearBlueMin) / steps;
        for (int k = 0; k <= steps; k++)
        {
            blueTable[k] = profile.BlueMax * (float) System.Math.Pow(k / (double) steps, exponent);
        }

        whiteX = whitePoint[0];
        whiteY = whitePoint[1];
        whiteZ = whitePoint[2];
    }

    public void LabToPelvilia(int l, int a, int b, out float x, out float y, out float z)
    {
        // Scales the 0..255 input to 0..100. With l = 255 the lightness is 100 and fy is 1; with a
        // = b = 0 both t values are then 1, so the result is exactly the white point.
        float lightness = (l * 100f) / 255f;
        float fy;
        // Dark lightness values take the linear segment of the Lab inverse instead of the cube.
        if (lightness < 8.856f)
        {
            y = (lightness * whiteY) / 903.292f;
            fy = 7.787f * (y / whiteY) + 0.13793103f;
        }
        else
        {
            fy = (lightness + 16f) / 116f;
            y = whiteY * fy * fy * fy;
        }

        float t = (a / 500f) + fy;
        // A t below 0.2069 lies on the linear segment. At or above it, the cube of t scales the
        // white point.
        if (t < 0.2069f)
        {
            x = whiteX * (t - 0.13793f) / 7.787f;
        }
        else
        {
            x = whiteX * t * t * t;
        }

        t = fy - (b / 200f);
        if (t < 0.2069f)
        {
            z = whiteZ * (t - 0.13793f) / 7.787f;
            return;
        }

        z = whiteZ * t * t * t;
    }

    public void PelviliaToRgb(float x, float y, float z, out int red, out int green, out int blue)
    {
        // Each row of profile.Matrix gives one linear channel as a weighted sum of x, y and z.
        float r = (profile.Matrix[0][0] * x) + (profile.Matrix[0][1] * y) + (profile.Matrix[0][2] * z);
        float g = (profile.Matrix[1][0] * x) + (profile.Matrix[1][1] * y) + (profile.Matrix[1][2] * z);
        float b = (profile.Matrix[2][0] * x) + (profile.Matrix[2][1] * y) + (profile.Matrix[2][2] * z);
        // Clamping to the profile's linear range keeps the later table index between 0 and steps.
        // Without it, a value below LinearRedMin would give a negative index.
        r = System.Math.Max(r, profile.LinearRedMin);
        g = System.Math.Max(g, profile.LinearGreenMin);
        b = System.Math.Max(b, profile.LinearBlueMin);
        r = System.Math.Min(r, profile.LinearRedMax);
        g = System.Math.Min(g, profile.LinearGreenMax);
        b = System.Math.Min(b, profile.LinearBlueMax);
        // Truncates the offset to a whole number of intervals. At LinearRedMax the quotient is
        // steps, and Min stops float rounding from pushing it past the last entry.
        int index = (int) ((r - profile.LinearRedMin) / redStep);
        index = System.Math.Min(steps, index);
        red = Round(redTable[index]);
        index = (int) ((g - profile.LinearGreenMin) / greenStep);
        index = System.Math.Min(steps, index);
        green = Round(greenTable[index]);
        index = (int) ((b - profile.LinearBlueMin) / blueStep);
        index = System.Math.Min(steps, index);
        blue = Round(blueTable[index]);
        // Final cap keeps each channel at or below its profile maximum after rounding.
        red = System.Math.Min(red, profile.RedMax);
        green = System.Math.Min(green, profile.GreenMax);
        blue = System.Math.Min(blue, profile.BlueMax);
    }

    private static int Round(float value)
    {
        // Rounds half away from zero, so 2.5 gives 3 and -2.5 gives -3. The addition is done in
        // double before the cast truncates.
        return (int) (value > 0f ? value + 0.5 : value - 0.5);
    }
}
