using System;
using System.Diagnostics;

/// <summary>
/// Decides whether a colour's chroma stays within a table-driven limit for its lightness and hue,
/// and hands that test to a fitter's iJiFd call. Process stores an optional callback and passes the
/// colour plus Validate to the fitter; Validate then uses that callback or, when it is null,
/// IsInGamut. IsInGamut turns the colour into lightness, chroma and hue and compares the chroma
/// with a limit that LookupCurve interpolates bilinearly from chromaCurves. LookupChromaLimit
/// interpolates chromaLimits by hue alone.
/// </summary>
internal sealed class HueCurveFilter : CurveFunction
{
    /// <summary>
    /// Required collaborator; the constructor throws when it is null, so Process can always reach
    /// it.
    /// </summary>
    private readonly CircleFitterBase fitter;
    /// <summary>
    /// Callback from the most recent Process call, read by Validate; null selects the built-in
    /// table test.
    /// </summary>
    private FilterCallback callback;
    /// <summary>
    /// 37 entries, one per 10 degrees of hue from 0 to 360 inclusive; the first and last are equal,
    /// so interpolation near 360 wraps smoothly to 0.
    /// </summary>
    private readonly float[] chromaLimits = new float[]{45.0f, 45.0f, 50.0f, 50.0f, 50.0f, 55.0f, 70.0f, 80.0f, 85.0f,
        95.0f, 90.0f, 85.0f, 75.0f, 65.0f, 60.0f, 55.0f, 50.0f, 50.0f, 50.0f, 50.0f, 50.0f, 55.0f, 50.0f, 50.0f,
        50.0f, 45.0f, 45.0f, 40.0f, 30.0f, 30.0f, 20.0f, 30.0f, 30.0f, 40.0f, 45.0f, 45.0f, 45.0f};
    /// <summary>
    /// 37 hue rows by 21 columns: row k is hue 10k degrees and row 36 repeats row 0. Column 0
    /// belongs to lightness ValueMin and column k to lightness 5k, so column 20 is lightness 100,
    /// where every row holds 0.
    /// </summary>
    private readonly float[][] chromaCurves = new float[][] {
        new float[] {0.0f, 11.0f, 26.0f, 39.0f, 52.0f, 64.0f, 74.0f, 83.0f, 91.0f, 92.0f, 91.0f, 87.0f, 82.0f, 75.0f, 67.0f, 57.0f, 47.0f, 37.0f, 25.0f, 13.0f, 0.0f},
        new float[] {0.0f, 10.0f, 24.0f, 38.0f, 50.0f, 62.0f, 73.0f, 82.0f, 90.0f, 92.0f, 91.0f, 87.0f, 82.0f, 75.0f, 67.0f, 58.0f, 48.0f, 37.0f, 26.0f, 13.0f, 0.0f},
        new float[] {0.0f, 10.0f, 23.0f, 37.0f, 50.0f, 62.0f, 73.0f, 84.0f, 93.0f, 94.0f, 94.0f, 90.0f, 85.0f, 78.0f, 70.0f, 60.0f, 50.0f, 39.0f, 27.0f, 14.0f, 0.0f},
        new float[] {0.0f, 9.0f, 22.0f, 35.0f, 48.0f, 61.0f, 74.0f, 86.0f, 98.0f, 100.0f, 101.0f, 96.0f, 90.0f, 83.0f, 75.0f, 65.0f, 54.0f, 42.0f, 30.0f, 15.0f, 0.0f},
        new float[] {0.0f, 8.0f, 21.0f, 34.0f, 47.0f, 60.0f, 73.0f, 83.0f, 93.0f, 97.0f, 101.0f, 99.0f, 97.0f, 90.0f, 83.0f, 73.0f, 61.0f, 47.0f, 34.0f, 17.0f, 0.0f},
        new float[] {0.0f, 8.0f, 20.0f, 32.0f, 43.0f, 55.0f, 66.0f, 77.0f, 88.0f, 95.0f, 99.0f, 101.0f, 100.0f, 98.0f, 92.0f, 85.0f, 72.0f, 56.0f, 40.0f, 20.0f, 0.0f},
        new float[] {0.0f, 7.0f, 17.0f, 27.0f, 37.0f, 47.0f, 57.0f, 67.0f, 76.0f, 84.0f, 91.0f, 96.0f, 100.0f, 102.0f, 103.0f, 98.0f, 90.0f, 72.0f, 51.0f, 26.0f, 0.0f},
        new float[] {0.0f, 6.0f, 16.0f, 25.0f, 34.0f, 43.0f, 52.0f, 60.0f, 68.0f, 76.0f, 83.0f, 90.0f, 96.0f, 100.0f, 104.0f, 107.0f, 109.0f, 100.0f, 74.0f, 37.0f, 0.0f},
        new float[] {0.0f, 6.0f, 15.0f, 23.0f, 32.0f, 40.0f, 48.0f, 57.0f, 64.0f, 71.0f, 78.0f, 85.0f, 91.0f, 97.0f, 103.0f, 107.0f, 110.0f, 113.0f, 110.0f, 70.0f, 0.0f},
        new float[] {0.0f, 6.0f, 14.0f, 22.0f, 30.0f, 39.0f, 47.0f, 55.0f, 62.0f, 68.0f, 75.0f, 82.0f, 88.0f, 95.0f, 101.0f, 106.0f, 112.0f, 117.0f, 120.0f, 123.0f, 0.0f},
        new float[] {0.0f, 6.0f, 14.0f, 22.0f, 30.0f, 38.0f, 46.0f, 54.0f, 61.0f, 68.0f, 74.0f, 81.0f, 88.0f, 94.0f, 100.0f, 106.0f, 109.0f, 112.0f, 112.0f, 92.0f, 0.0f},
        new float[] {0.0f, 6.0f, 14.0f, 22.0f, 31.0f, 39.0f, 47.0f, 55.0f, 63.0f, 69.0f, 76.0f, 83.0f, 89.0f, 96.0f, 100.0f, 103.0f, 106.0f, 107.0f, 102.0f, 75.0f, 0.0f},
        new float[] {0.0f, 6.0f, 15.0f, 24.0f, 32.0f, 41.0f, 49.0f, 58.0f, 66.0f, 73.0f, 80.0f, 87.0f, 93.0f, 98.0f, 101.0f, 102.0f, 99.0f, 91.0f, 73.0f, 50.0f, 0.0f},
        new float[] {0.0f, 6.0f, 16.0f, 25.0f, 35.0f, 44.0f, 54.0f, 63.0f, 72.0f, 80.0f, 87.0f, 93.0f, 97.0f, 101.0f, 99.0f, 94.0f, 86.0f, 73.0f, 56.0f, 34.0f, 0.0f},
        new float[] {0.0f, 7.0f, 18.0f, 28.0f, 38.0f, 48.0f, 57.0f, 67.0f, 77.0f, 86.0f, 95.0f, 98.0f, 101.0f, 97.0f, 93.0f, 85.0f, 75.0f, 61.0f, 44.0f, 26.0f, 0.0f},
        new float[] {0.0f, 7.0f, 19.0f, 30.0f, 40.0f, 51.0f, 62.0f, 72.0f, 83.0f, 92.0f, 97.0f, 99.0f, 96.0f, 91.0f, 85.0f, 76.0f, 66.0f, 52.0f, 37.0f, 22.0f, 0.0f},
        new float[] {0.0f, 7.0f, 20.0f, 32.0f, 44.0f, 56.0f, 68.0f, 80.0f, 92.0f, 96.0f, 99.0f, 97.0f, 92.0f, 87.0f, 79.0f, 70.0f, 59.0f, 46.0f, 33.0f, 19.0f, 0.0f},
        new float[] {0.0f, 8.0f, 20.0f, 32.0f, 43.0f, 53.0f, 64.0f, 75.0f, 85.0f, 91.0f, 96.0f, 93.0f, 89.0f, 82.0f, 75.0f, 65.0f, 55.0f, 42.0f, 30.0f, 17.0f, 0.0f},
        new float[] {0.0f, 8.0f, 20.0f, 31.0f, 41.0f, 52.0f, 62.0f, 72.0f, 81.0f, 87.0f, 92.0f, 90.0f, 86.0f, 79.0f, 71.0f, 61.0f, 52.0f, 40.0f, 28.0f, 15.0f, 0.0f},
        new float[] {0.0f, 8.0f, 20.0f, 30.0f, 40.0f, 50.0f, 60.0f, 68.0f, 76.0f, 82.0f, 87.0f, 85.0f, 82.0f, 76.0f, 69.0f, 60.0f, 50.0f, 39.0f, 27.0f, 14.0f, 0.0f},
        new float[] {0.0f, 8.0f, 20.0f, 30.0f, 38.0f, 47.0f, 56.0f, 63.0f, 70.0f, 76.0f, 82.0f, 81.0f, 77.0f, 72.0f, 66.0f, 58.0f, 49.0f, 38.0f, 27.0f, 14.0f, 0.0f},
        new float[] {0.0f, 8.0f, 20.0f, 29.0f, 37.0f, 46.0f, 53.0f, 60.0f, 66.0f, 73.0f, 79.0f, 80.0f, 75.0f, 70.0f, 64.0f, 57.0f, 49.0f, 38.0f, 27.0f, 14.0f, 0.0f},
        new float[] {0.0f, 8.0f, 20.0f, 29.0f, 37.0f, 45.0f, 52.0f, 59.0f, 65.0f, 71.0f, 76.0f, 75.0f, 72.0f, 68.0f, 63.0f, 56.0f, 48.0f, 38.0f, 27.0f, 14.0f, 0.0f},
        new float[] {0.0f, 9.0f, 20.0f, 29.0f, 38.0f, 46.0f, 53.0f, 59.0f, 65.0f, 70.0f, 75.0f, 73.0f, 71.0f, 66.0f, 61.0f, 54.0f, 46.0f, 36.0f, 26.0f, 13.0f, 0.0f},
        new float[] {0.0f, 10.0f, 22.0f, 31.0f, 40.0f, 48.0f, 55.0f, 61.0f, 67.0f, 71.0f, 74.0f, 70.0f, 66.0f, 61.0f, 56.0f, 49.0f, 41.0f, 32.0f, 23.0f, 12.0f, 0.0f},
        new float[] {0.0f, 11.0f, 24.0f, 34.0f, 43.0f, 51.0f, 59.0f, 65.0f, 70.0f, 73.0f, 71.0f, 68.0f, 63.0f, 58.0f, 52.0f, 45.0f, 38.0f, 30.0f, 21.0f, 11.0f, 0.0f},
        new float[] {0.0f, 14.0f, 27.0f, 38.0f, 48.0f, 57.0f, 64.0f, 69.0f, 73.0f, 73.0f, 70.0f, 66.0f, 61.0f, 56.0f, 50.0f, 43.0f, 35.0f, 28.0f, 20.0f, 10.0f, 0.0f},
        new float[] {0.0f, 17.0f, 32.0f, 45.0f, 55.0f, 65.0f, 70.0f, 75.0f, 75.0f, 73.0f, 70.0f, 66.0f, 61.0f, 55.0f, 49.0f, 42.0f, 34.0f, 27.0f, 19.0f, 10.0f, 0.0f},
        new float[] {0.0f, 21.0f, 42.0f, 55.0f, 68.0f, 75.0f, 81.0f, 80.0f, 79.0f, 76.0f, 72.0f, 67.0f, 61.0f, 55.0f, 49.0f, 41.0f, 34.0f, 26.0f, 18.0f, 9.0f, 0.0f},
        new float[] {0.0f, 26.0f, 52.0f, 68.0f, 83.0f, 86.0f, 89.0f, 87.0f, 84.0f, 80.0f, 75.0f, 69.0f, 63.0f, 57.0f, 50.0f, 42.0f, 35.0f, 27.0f, 18.0f, 10.0f, 0.0f},
        new float[] {0.0f, 25.0f, 69.0f, 82.0f, 95.0f, 94.0f, 93.0f, 91.0f, 88.0f, 85.0f, 79.0f, 73.0f, 66.0f, 59.0f, 52.0f, 44.0f, 36.0f, 28.0f, 19.0f, 10.0f, 0.0f},
        new float[] {0.0f, 21.0f, 51.0f, 74.0f, 91.0f, 97.0f, 100.0f, 98.0f, 95.0f, 90.0f, 84.0f, 77.0f, 70.0f, 63.0f, 55.0f, 47.0f, 39.0f, 30.0f, 20.0f, 10.0f, 0.0f},
        new float[] {0.0f, 18.0f, 41.0f, 62.0f, 79.0f, 91.0f, 102.0f, 101.0f, 98.0f, 95.0f, 89.0f, 83.0f, 76.0f, 68.0f, 60.0f, 51.0f, 42.0f, 32.0f, 22.0f, 11.0f, 0.0f},
        new float[] {0.0f, 16.0f, 35.0f, 53.0f, 71.0f, 82.0f, 91.0f, 100.0f, 104.0f, 102.0f, 98.0f, 91.0f, 84.0f, 76.0f, 67.0f, 57.0f, 47.0f, 36.0f, 24.0f, 12.0f, 0.0f},
        new float[] {0.0f, 14.0f, 31.0f, 46.0f, 61.0f, 73.0f, 83.0f, 92.0f, 101.0f, 103.0f, 99.0f, 95.0f, 89.0f, 80.0f, 71.0f, 61.0f, 50.0f, 38.0f, 26.0f, 13.0f, 0.0f},
        new float[] {0.0f, 12.0f, 28.0f, 42.0f, 55.0f, 68.0f, 77.0f, 86.0f, 94.0f, 96.0f, 93.0f, 90.0f, 85.0f, 77.0f, 68.0f, 58.0f, 48.0f, 37.0f, 25.0f, 13.0f, 0.0f},
        new float[] {0.0f, 11.0f, 26.0f, 39.0f, 52.0f, 64.0f, 74.0f, 83.0f, 91.0f, 92.0f, 91.0f, 87.0f, 82.0f, 75.0f, 67.0f, 57.0f, 47.0f, 37.0f, 25.0f, 13.0f, 0.0f}};

    public HueCurveFilter(CircleFitterBase fitter)
    {
        this.fitter = fitter;
        // The field is assigned and then checked, so a null argument throws ArgumentNullException
        // whose parameter name comes from a resource string.
        if (this.fitter == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405619982));
        }
    }

    public void Process(float[] color, FilterCallback callback)
    {
        // Stored before the fitter call so that Validate, invoked during it, sees this callback;
        // passing null falls back to IsInGamut.
        this.callback = callback;
        if (this.fitter != null)
        {
            this.fitter.iJiFd(color, new FilterCallback(this.Validate), this);
        }
    }

    public bool Validate(float[] color)
    {
        if (this.callback == null)
        {
            return this.IsInGamut(color);
        }
        return this.callback(color);
    }

    public float LookupCurve(float hue, float value)
    {
        // Lightness outside [ValueMin, ValueMax] has no table entry, and -1 signals that;
        // IsInGamut treats any negative result as outside.
        if (value < this.ValueMin() || value > this.ValueMax())
        {
            return -1.0f;
        }
        else
        {
            int hueIndex = 0;
            int valueIndex = 0;
            float hueFraction = 0.0f;
            float valueFraction = 0.0f;
            // Hue is wrapped into [0, 360) so hueIndex stays within 0..35 and hueIndex + 1 is at
            // most 36; -30 becomes 330 and 370 becomes 10.
            while (hue< 0d)
            {
                hue += 360.0f;
            }

            while (hue>= 360d)
            {
                hue -= 360.0f;
            }

            hueIndex = (int)(hue / this.HueStep());
            hueFraction = (float)((hue - hueIndex * this.HueStep()) / this.HueStep());
            // Below ValueStep, the span from ValueMin to 5 maps onto columns 0..1, so lightness
            // 4.0686 sits about halfway between them.
            if (value< this.ValueStep())
            {
                valueIndex = 0;
                valueFraction = (float)((value - this.ValueMin()) / (this.ValueStep() - this.ValueMin()));
            }
            else if (value >= this.ValueMax())
            {
                // Lightness exactly 100 takes column 19 with fraction 1, which yields column 20
                // and keeps valueIndex + 1 from reaching 21.
                valueIndex = 19;
                valueFraction = 1.0f;
            }
            else
            {
                // From 5 upward, column k covers lightness 5k to 5k+5, so 12.5 gives column 2 with
                // fraction 0.5.
                valueIndex = (int)((value - this.ValueStep()) / this.ValueStep()) + 1;
                valueFraction = (float)((value - valueIndex * this.ValueStep()) / this.ValueStep());
            }

            double remainder = 1d - valueFraction;
            // Blends along lightness inside the two neighbouring hue rows, then blends those by
            // hue. For hue 15 and lightness 12.5, row 1 gives (24+38)/2 = 31, row 2 gives
            // (23+37)/2 = 30, and the result is 30.5.
            double lower = this.chromaCurves[hueIndex][valueIndex] * remainder + this.chromaCurves[hueIndex][valueIndex + 1] * valueFraction;
            double upper = this.chromaCurves[hueIndex + 1][valueIndex] * remainder + this.chromaCurves[hueIndex + 1][valueIndex + 1] * valueFraction;
            return (float)(lower * (1d - hueFraction) + upper * hueFraction);
        }
    }

    /// <summary>
    /// Uses the same hue wrap and linear interpolation; hue 65 lies halfway between entries 70 and
    /// 80 and gives 75.
    /// </summary>
    public float LookupChromaLimit(float hue)
    {
        while (hue< 0d)
        {
            hue += 360.0f;
        }

        while (hue>= 360d)
        {
            hue -= 360.0f;
        }

        int hueIndex = (int)(hue / this.HueStep());
        float hueFraction = (float)((hue - hueIndex * this.HueStep()) / this.HueStep());
        return (float)(this.chromaLimits[hueIndex] * (1d - hueFraction) + this.chromaLimits[hueIndex + 1] * hueFraction);
    }

    /// <summary>
    /// Copies the first three components so the caller's array is left unchanged; color must hold
    /// at least three values.
    /// </summary>
    private bool IsInGamut(float[] color)
    {
        float[] lch = new float[3];
        System.Array.Copy((Array)color, (Array)lch, lch.Length);
        // The copy is denormalized and then converted in place; afterwards index 0 is used as
        // lightness, 1 as chroma and 2 as hue.
        ColorSpaceConverter.DenormalizeLab(lch);
        ColorSpaceConverter.LabToLch(lch, lch);
        float limit = this.LookupCurve(lch[2], lch[0]);
        // A colour counts as inside only when its lightness is in table range and its chroma does
        // not exceed the limit; a chroma equal to the limit counts as inside.
        return limit >= 0d && lch[1] <= limit;
    }

    /// <summary>
    /// Hue spacing in degrees; 360 / 10 gives the 36 intervals behind the 37 rows and limits.
    /// </summary>
    public float HueStep()
    {
        return 10.0f;
    }

    /// <summary>
    /// Lightness spacing; up to ValueMax 100 this yields the 20 intervals of each 21-value row.
    /// </summary>
    public float ValueStep()
    {
        return 5.0f;
    }

    /// <summary>
    /// Lowest lightness the tables accept; anything below it makes LookupCurve return -1.
    /// </summary>
    public float ValueMin()
    {
        return 3.1373f;
    }

    public float ValueMax()
    {
        return 100.0f;
    }
}
