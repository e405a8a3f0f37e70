/*
 * Prepares a solid-gradient fill for a width-by-height area from the fill settings. It stores the
 * color and transparency points, derives an end point from the angle, picks a gradient function
 * for the gradient type, converts and applies the points, and then creates a color converter.
 * After that it computes a per-pixel step scaled to 4096 along the angle and a pixel offset from
 * the percentage offsets. Finally it calls UpdateTransform and stores a unit direction vector.
 */
#pragma warning disable 0169
internal sealed partial class GradientFillTransform
{
    private readonly Aspose.PSD.PointF direction;

    private readonly Aspose.PSD.FileFormats.Psd.Layers.IGradientColorPoint[] colorPoints;

    private readonly Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientTransparencyPoint[] transparencyPoints;

    private readonly Aspose.PSD.PointF step;

    private readonly Aspose.PSD.PointF offset;

    private readonly Aspose.PSD.PointF endPoint;

    private readonly GradientFunction<double, double, int> gradientFunction;

    private readonly InterpolationManager interpolationManager;

    private readonly Converter2<double, int> colorConverter;

    private readonly GradientCorner[] corners = new GradientCorner[] { new GradientCorner(), new GradientCorner(), new GradientCorner(), new GradientCorner() };

    private readonly int width;

    private readonly int height;

    private readonly Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientFillSettings settings;

    private Aspose.PSD.PointF[] firstPoints;

    private Aspose.PSD.PointF[] secondPoints;

    public GradientFillTransform(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.IGradientFillSettings fillSettings, int width, int height)
    {
        // Noise gradients return at once, so every field except the four corners keeps its default
        // of zero or null.
        if (fillSettings.Gradient is Aspose.PSD.FileFormats.Psd.Layers.Gradient.NoiseGradient)
        {
            return;
        }

        this.width = width;
        this.height = height;
        this.settings = fillSettings;
        this.interpolationManager = new InterpolationManager(this.settings.InterpolationMethod);
        // Any gradient that is neither noise nor SolidGradient makes this cast throw
        // InvalidCastException.
        Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient gradient =
            (Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient)this.settings.Gradient;
        this.colorPoints = gradient.ColorPoints;
        this.transparencyPoints = gradient.TransparencyPoints;
        this.endPoint = ScaleHelper.CalculatePoint(this.settings.Angle, (double)width, (double)height);
        this.gradientFunction = this.CreateGradientFunction(this.settings.GradientType);
        Aspose.PSD.PointF[][] colorPointValues = GradientPointConverter.ToPoints(((Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient)this.settings.Gradient).ColorPoints);
        Aspose.PSD.PointF[] transparencyPointValues = GradientPointConverter.ToPoints(((Aspose.PSD.FileFormats.Psd.Layers.Gradient.SolidGradient)this.settings.Gradient).TransparencyPoints);
        this.ApplyPoints(colorPointValues, transparencyPointValues);
        this.colorConverter = this.CreateColorConverter();
        // Degrees become radians through π/180. With angle 0 and width 100 the step is (40.96, 0).
        // A zero width or height gives a non-finite component instead of an exception.
        this.step = new Aspose.PSD.PointF((float)(1f / this.width * 4096d * System.Math.Cos(this.settings.Angle * 0.017453292519943295)), (float)(1f / this.height * 4096d * System.Math.Sin(this.settings.Angle * 0.017453292519943295)));
        // Offsets are percentages of the size, so a horizontal offset of 50 on a width of 200
        // gives 100 pixels.
        this.offset = new Aspose.PSD.PointF((float)(this.settings.HorizontalOffset / 100d * this.width), (float)(this.settings.VerticalOffset / 100d * this.height));
        this.UpdateTransform();
        double angleRadians = this.settings.Angle * 0.017453292519943295;
        double cosine = System.Math.Cos(angleRadians);
        double negativeSine = -System.Math.Sin(angleRadians);
        // The y component uses the negated sine, which is the opposite sign to the step's y.
        this.direction = new Aspose.PSD.PointF((float)cosine, (float)negativeSine);
    }
}
#pragma warning restore 0169
