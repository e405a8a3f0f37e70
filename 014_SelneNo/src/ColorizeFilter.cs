using System;
using SelneNo;

/// <summary>
/// Represents dim filter.
/// </summary>
[Configuration(FormatKind.Filter)]
[Label]
internal sealed class ColorizeFilter : PsdImageBase
{
    /// <summary>
    /// The colorize settings.
    /// </summary>
    [Serialized]
    private ImageOptionsBase3 settings;
    /// <summary>
    /// Weights used by ApplyLuminance to measure the tinted color; GetLuminance uses different ones
    /// (0.299, 0.587, 0.114), so the target and the measured luminance come from two slightly
    /// different scales.
    /// </summary>
    private readonly double[] luminanceWeights = new double[] { 0.297361, 0.627355, 0.075285 };
    [DefaultConstructor]
    private protected ColorizeFilter() { }
    /// Creates new instance of <see cref="ColorizeFilter"/> class.
    internal ColorizeFilter(PsdHeader header, ImageHeaderBase[] resources)
    : base(header, (IColorPalette)null, resources)
    {
        // Resources are stored before InitializeSettings runs, because that step may dispose this
        // instance and throw.
        this.SetResources(resources);
        this.InitializeSettings(resources);
    }
    /// <summary>
    /// Gets the color of the rgb.
    /// </summary>
    /// <value>
    /// The color of the dim effect.
    /// </value>
    public Color GetColor()
    {
        return this.settings.GetColor();
    }
    /// <summary>
    /// Sets the color of the rgb.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetColor(Color value)
    {
        this.settings.SetColor(value);
    }
    /// <summary>
    /// Gets the color strength. The value is a percent.
    /// </summary>
    /// <value>
    /// The dim percents.
    /// </value>
    public int GetStrength()
    {
        return this.settings.Quality;
    }
    /// <summary>
    /// Sets the color strength. The value is a percent.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// DimPercents value must be between 0 and 100.
    /// </exception>
    /// <param name="value">The value.</param>
    public void SetStrength(int value)
    {
        if (value < 0 || value > 100)
        {
            throw new ArgumentOutOfRangeException("value");
        }
        this.settings.Quality = value;
    }
    /// <summary>
    /// Gets a value indicating whether dimming depends on image luminance..
    /// </summary>
    /// <value>
    /// <c>true</c> if dimming depends on image luminance., otherwise <c>false</c>.
    /// </value>
    public bool GetPreserveLuminance()
    {
        return this.settings.IsEnabled;
    }
    /// <summary>
    /// Sets a value indicating whether dimming depends on image luminance.
    /// </summary>
    /// <param name="value">Value indicating whether dimming depends on image luminance.</param>
    public void SetPreserveLuminance(bool value)
    {
        this.settings.IsEnabled = value;
    }
    /// <summary>
    /// Actual image processing.
    /// </summary>
    /// <param name="rectangle">The region of interest.</param>
    /// <param name="pixels">The source data.</param>
    /// <param name="topLeft">Top left corner location.</param>
    /// <param name="bottomRight">Bottom right corner location</param>
    /// <returns>The result data.</returns>
    internal override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle rectangle, int[] pixels, Point topLeft, Point bottomRight)
    {
        this.SetLeft(topLeft.X);
        this.SetTop(topLeft.Y);
        this.SetRight(bottomRight.X);
        this.SetBottom(bottomRight.Y);
        this.SaveArgb32Pixels(rectangle, pixels);
        var dimColor = this.GetColor();
        // Packs the chosen color as opaque ARGB; for example R=255, G=128, B=0 gives 0xFFFF8000.
        var dimColorUint = unchecked((int)0xff000000 | dimColor.R << 16 | dimColor.G << 8 | dimColor.B);

        // reduce color intensity on background
        var backgroundColors = new int[pixels.Length];
        // Blend factor in the range 0..1: layer opacity times strength; for example opacity 128
        // and strength 50 give about 0.502 * 0.5 = 0.251.
        var k = this.GetOpacityByte() / 255.0 * (this.GetStrength() / 100.0);
        for (var i = 0; i < pixels.Length; i++)
        {
            // First pass multiplies each pixel by the chosen color, channel by channel, and keeps
            // the source alpha.
            backgroundColors[i] = BlendBackground(pixels[i], dimColorUint);
        }

        // if should - apply luminance dependence
        if (this.GetPreserveLuminance())
        {
            for (var i = 0; i < pixels.Length; i++)
            {
                byte r, g, blue;
                ReadRgb(pixels[i], out r, out g, out blue);
                var luminocity = GetLuminance(r, g, blue);
                backgroundColors[i] = this.ApplyLuminance(luminocity, backgroundColors[i]);
            }
        }

        // blend imageColors and actual color
        for (var i = 0; i < pixels.Length; i++)
        {
            pixels[i] = BlendColor(pixels[i], backgroundColors[i], k);
        }

        return new Pair2<int[], Rectangle>(pixels, rectangle);
    }

    private static double GetLuminance(byte r, byte g, byte b)
    {
        return 0.299 * r + 0.587 * g + 0.114 * b;
    }
    private static double GetLuminance(int color)
    {
        byte r, g, b;
        ColorizeFilter.ReadRgb(color, out r, out g, out b);
        return ColorizeFilter.GetLuminance(r, g, b);
    }

    /// <summary>
    /// Linear mix per channel: source times (1 - k) plus background times k. The source alpha is
    /// kept and the background alpha is ignored.
    /// </summary>
    private static int BlendColor(int color, int background, double k)
    {
        byte a1 = (byte)(color >> 24);
        byte b1 = (byte)(color >> 16);
        byte c1 = (byte)(color >> 8);
        byte d1 = (byte)(color >> 0);

        byte a2 = (byte)(background >> 16);
        byte b2 = (byte)(background >> 8);
        byte c2 = (byte)(background >> 0);

        var resultR = (byte)(b1 * (1 - k) + a2 * k);
        var resultG = (byte)(c1 * (1 - k) + b2 * k);
        var resultB = (byte)(d1 * (1 - k) + c2 * k);

        return a1 << 24 | resultR << 16 | resultG << 8 | resultB;
    }
    /// <summary>
    /// Multiply blend: each channel becomes (source * color) / 255; for example 200 * 128 / 255 =
    /// 100. Alpha comes from the source.
    /// </summary>
    private static int BlendBackground(int color, int dimColor)
    {
        byte a1 = (byte)(color >> 24);
        byte r1 = (byte)(color >> 16);
        byte g1 = (byte)(color >> 8);
        byte b1 = (byte)(color >> 0);

        byte r2 = (byte)(dimColor >> 16);
        byte g2 = (byte)(dimColor >> 8);
        byte b2 = (byte)(dimColor >> 0);

        var resultR = (byte)((r1 * r2) / 255);
        var resultG = (byte)((g1 * g2) / 255);
        var resultB = (byte)((b1 * b2) / 255);

        return a1 << 24 | resultR << 16 | resultG << 8 | resultB;
    }

    private static void ReadRgb(int color, out byte r, out byte g, out byte b)
    {
        r = (byte)(color >> 16);
        g = (byte)(color >> 8);
        b = (byte)(color >> 0);
    }

    /// <summary>
    /// Adds the same offset to all three channels to reach the target luminance. Any weighted
    /// overflow above 255 is then handed to the channels that are not yet saturated, in at most
    /// three passes.
    /// </summary>
    private int ApplyLuminance(double targetLuminance, int color)
    {
        byte a1, b1, c1;
        ColorizeFilter.ReadRgb(color, out a1, out b1, out c1);
        var array = new double[] { a1, b1, c1 };
        var luminance = this.luminanceWeights[0] * array[0] + luminanceWeights[1] * array[1] + luminanceWeights[2] * array[2];

        array[0] = array[0] + (targetLuminance - luminance);
        array[1] = array[1] + (targetLuminance - luminance);
        array[2] = array[2] + (targetLuminance - luminance);

        var excess = Math.Max(0, array[0] - 255) * luminanceWeights[0] +
                    Math.Max(0, array[1] - 255) * luminanceWeights[1] +
                    Math.Max(0, array[2] - 255) * luminanceWeights[2];

        for (var j = 0; j < 3; j++)
        {
            // Stops once less than one weighted unit of overflow remains.
            if (excess <= 1)
            {
                break;
            }

            // Counts the channels still below 255; the leftover overflow is split among them.
            var num = 3.0;
            foreach (var item in array)
            {
                if (item >= 255)
                {
                    num--;
                }
            }

            var num2 = excess / num;
            for (var i = 0; i < array.Length; i++)
            {
                if (array[i] < 255)
                {
                    var num3 = num2 / luminanceWeights[i];
                    array[i] += num3;
                    var num4 = Math.Max(0, array[i] - 255);
                    excess -= (num3 - num4) * luminanceWeights[i];
                }
            }
        }

        // Clamps to 0..255 before Convert.ToByte, which rounds and would throw on values outside
        // the byte range.
        a1 = Convert.ToByte(Math.Min(255.0, Math.Max(0.0, array[0])));
        b1 = Convert.ToByte(Math.Min(255.0, Math.Max(0.0, array[1])));
        c1 = Convert.ToByte(Math.Min(255.0, Math.Max(0.0, array[2])));
        // The result is always fully opaque, so the source alpha is restored later only by
        // BlendColor.
        return unchecked((int)0xff000000 | (int)((uint)a1 << 16) | (int)((uint)b1 << 8) | c1);
    }

    private void InitializeSettings(ImageHeaderBase[] resources)
    {
        foreach (ImageHeaderBase resource in resources)
        {
            // If several resources match, the last one wins.
            if ((object)resource is ImageOptionsBase3)
            {
                this.settings = (ImageOptionsBase3)(object)resource;
            }
        }
        if (this.settings == null)
        {
            // Without settings every accessor would fail, so the instance is disposed before the
            // format exception is thrown.
            this.Dispose();
            throw new PsdFormatException2(StringTable.GetString(1522728867));
        }
    }
}
