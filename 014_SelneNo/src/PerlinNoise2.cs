/*
 * Produces smooth pseudo-random values in one or two dimensions by summing octaves of
 * cosine-interpolated lattice noise. Sample1D and Sample2D loop over the octaves, doubling the
 * frequency and multiplying the amplitude by the persistance each time. SmoothNoise picks the
 * lattice points around the scaled input, and CosineInterpolate blends their Noise values. Noise
 * is a pure integer hash of the coordinates, so equal parameters and inputs always give equal
 * output.
 */
using System;

using Newtonsoft.Json;
using JsonObject = Newtonsoft.Json.JsonObjectAttribute;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;
using JsonConstructor = Newtonsoft.Json.JsonConstructorAttribute;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class PerlinNoise2
{
    [JsonProperty] private double startFrequency = 0.0625;

    [JsonProperty] private double startAmplitude = 1;

    [JsonProperty] private double persistance = 0.65;

    /// <summary>
    /// The constructors and JSON can store zero or a negative count, which makes both samplers
    /// return 0; only SetOctaves raises values below 1 to 1.
    /// </summary>
    [JsonProperty] private int octaves = 4;

    [JsonConstructor]
    public PerlinNoise2()
    {
    }

    /// <summary>Initializes a new instance of the <see cref="PerlinNoise2"/> class.</summary>
    /// <param name="startFrequency">The start frequency.</param>
    /// <param name="startAmplitude">The start amplitude.</param>
    /// <param name="persistance">The persistance.</param>
    /// <param name="octaves">The octaves.</param>
    public PerlinNoise2(double startFrequency, double startAmplitude, double persistance, int octaves)
    {
        this.startFrequency = startFrequency;
        this.startAmplitude = startAmplitude;
        this.persistance = persistance;
        this.octaves = octaves;
    }

    public double GetStartFrequency()
    {
        return startFrequency;
    }

    public void SetStartFrequency(double value)
    {
        startFrequency = value;
    }

    public double GetStartAmplitude()
    {
        return startAmplitude;
    }

    public void SetStartAmplitude(double value)
    {
        startAmplitude = value;
    }

    public double GetPersistance()
    {
        return persistance;
    }

    public void SetPersistance(double value)
    {
        persistance = value;
    }

    public int GetOctaves()
    {
        return octaves;
    }

    public void SetOctaves(int value)
    {
        octaves = Math.Max(1, value);
    }

    public double Sample1D(double x)
    {
        double frequency = startFrequency;
        double amplitude = startAmplitude;
        double output = 0;
        for (int i = 0; i < octaves; ++i)
        {
            // produce coherent noise layers and sum
            output += SmoothNoise(x*frequency)*amplitude;
            // increase frequency and decrease amplitude
            frequency *= 2;
            // With the defaults, the four octaves use frequencies 0.0625, 0.125, 0.25, 0.5 and
            // amplitudes 1, 0.65, 0.4225, 0.274625, so the sum stays within about ±2.35.
            amplitude *= persistance;
        }

        return output;
    }

    /// <summary>The noise.</summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns>The <see cref="double"/>.</returns>
    public double Sample2D(double x, double y)
    {
        double frequency = startFrequency;
        double amplitude = startAmplitude;
        double output = 0;
        for (int i = 0; i < octaves; ++i)
        {
            // produce coherent noise layers and sum
            output += SmoothNoise(x*frequency, y*frequency)*amplitude;
            // increase frequency and decrease amplitude
            frequency *= 2;
            amplitude *= persistance;
        }

        return output;
    }

    internal double Noise(int n)
    {
        // The int arithmetic wraps on overflow under the default unchecked context. Masking with
        // int.MaxValue keeps 0..2^31-1, and dividing by 2^30 then subtracting from 1 maps that
        // range into (-1, 1].
        n = (n << 13) ^ n;
        return 1.0 - ((n*(n*n*15731 + 789221) + 1376312589) & int.MaxValue)/1073741824.0;
    }

    internal double Noise(int x, int y)
    {
        // Folds both lattice coordinates into one int before the same hash as the one-argument
        // overload.
        var n = x + (y*57);
        n = (n << 13) ^ n;
        return 1.0 - ((n*(n*n*15731 + 789221) + 1376312589) & int.MaxValue)/1073741824.0;
    }

    internal double SmoothNoise(double x)
    {
        // The cast truncates toward zero, so for x = -0.5 it gives x0 = 0 and xfrac = -0.5.
        int x0 = (int) x;
        double xfrac = x - x0;
        return CosineInterpolate(Noise(x0), Noise(x0 + 1), xfrac);
    }

    internal double CosineInterpolate(double a, double b, double x)
    {
        // As x goes from 0 to 1, ft follows a cosine curve from 0 to 1: x = 0 returns a, x = 1
        // returns b, and x = 0.5 gives their mean, with a flat slope at both ends.
        double ft = (1.0 - Math.Cos(x*Math.PI))*0.5;
        return a*(1.0 - ft) + b*ft;
    }

    internal double SmoothNoise(double x, double y)
    {
        // The four corner values are blended along x on rows iy and iy+1, and those two results
        // are then blended along y.
        int ix = (int) x;
        int iy = (int) y;
        double xfrac = x - ix;
        double yfrac = y - iy;
        double v1 = Noise(ix, iy);
        double v2 = Noise(ix + 1, iy);
        double v3 = Noise(ix, iy + 1);
        double v4 = Noise(ix + 1, iy + 1);
        double xInterpolated1 = CosineInterpolate(v1, v2, xfrac);
        double xInterpolated2 = CosineInterpolate(v3, v4, xfrac);
        return CosineInterpolate(xInterpolated1, xInterpolated2, yfrac);
    }
}
