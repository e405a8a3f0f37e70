/// <summary>
/// Turns a numeric Value into a colour on a two- or three-colour scale whose thresholds and colours
/// come from Settings. Each colour method creates a ScaleContext, evaluates the max, min and (for
/// three colours) mid thresholds in it, and releases it before returning or building output.
/// InterpolateColor and RenderLinear map Value linearly between the min and max colours. PickColor
/// and RenderThreePoint first split the range at mid and blend towards or away from the mid colour.
/// Render picks one of the two render paths by Settings.IsThreeColor and returns a group holding
/// one rectangle filled with the result, or null on an exception.
/// </summary>
internal sealed class GradientColorRule : ChartElement
{
    /// <summary>
    /// Supplies the thresholds, the end and mid colours, the value axis and the three-colour switch
    /// that the methods here read.
    /// </summary>
    internal BorderSet2 Settings;

    public GradientColorRule(
        EvalContext context,
        double value,
        BorderSet2 settings
    ) : base(context, value)
    {
        Settings = settings;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override Cell4 GetValueAxis()
    {
        return Settings.ValueAxis;
    }

    /// <summary>
    /// Two-colour blend returned as a colour. If max or min does not evaluate to a number, ratio
    /// stays 0 and the min colour results. If max equals min, the ratio is 1 when Value reaches it
    /// and 0 otherwise. Example: min 0, max 10 and Value 2.5 give ratio 0.25, so min colour (0,0,0)
    /// and max colour (200,100,40) yield (50,25,10).
    /// </summary>
    internal System.Drawing.Color InterpolateColor()
    {
        double ratio = 0d;
        ScaleContext context = CreateContext();
        System.Drawing.Color maxColor = Settings.GetMaxColor();
        System.Drawing.Color minColor = Settings.GetMinColor();
        Cell2 cell = Settings.GetMaxValue().Evaluate(context);
        if (cell.IsNumeric())
        {
            double max = ((NumberValue)cell).ToDouble();
            cell = Settings.GetMinValue().Evaluate(context);
            if (cell.IsNumeric())
            {
                double min = ((NumberValue)cell).ToDouble();
                if (max == min)
                {
                    if (Value >= max)
                    {
                        ratio = 1d;
                    }
                    else
                    {
                        ratio = 0d;
                    }
                }
                else
                {
                    // Out-of-range values return an end colour at once, so the context is released
                    // on each of these exits too.
                    if (Value >= max)
                    {
                        context.Release();
                        return maxColor;
                    }
                    if (Value < min)
                    {
                        context.Release();
                        return minColor;
                    }
                    // The quotient is narrowed to float before it widens back to double, so the
                    // ratio carries only single precision.
                    ratio = (float)((Value - min) / (max - min));
                }
            }
        }
        context.Release();
        // The cast truncates the blended channel toward zero rather than rounding it, and
        // ClampChannel then keeps the result within 0..255.
        int red = ClampChannel((int)((maxColor.R - minColor.R) * ratio + minColor.R));
        int green = ClampChannel((int)((maxColor.G - minColor.G) * ratio + minColor.G));
        int blue = ClampChannel((int)((maxColor.B - minColor.B) * ratio + minColor.B));
        return System.Drawing.Color.FromArgb(255, red, green, blue);
    }

    /// <summary>
    /// Folds a negative channel to its absolute value rather than to zero, then caps it at 255: -3
    /// gives 3 and 300 gives 255.
    /// </summary>
    internal static int ClampChannel(
        int a
    )
    {
        if (a < 0)
        {
            a = -a;
        }
        if (a > 255)
        {
            a = 255;
        }
        return a;
    }

    /// <summary>
    /// Three-colour blend returned as a colour. At or above mid it blends from the mid colour to
    /// the max colour, with min raised to mid when mid lies strictly between min and max. Below mid
    /// it blends from the min colour to the mid colour, with max lowered to mid when mid is under
    /// max. Example: min 0, mid 50, max 100 and Value 75 give bounds 50..100 and ratio 0.5 between
    /// the mid and max colours. If any threshold is not numeric, the min colour results.
    /// </summary>
    internal System.Drawing.Color PickColor()
    {
        double ratio = 0d;
        System.Drawing.Color maxColor = Settings.GetMaxColor();
        System.Drawing.Color minColor = Settings.GetMinColor();
        ScaleContext context = CreateContext();
        Cell2 cell = Settings.GetMaxValue().Evaluate(context);
        if (cell.IsNumeric())
        {
            double max = ((NumberValue)cell).ToDouble();
            cell = Settings.GetMinValue().Evaluate(context);
            if (cell.IsNumeric())
            {
                double min = ((NumberValue)cell).ToDouble();
                cell = Settings.GetMidValue().Evaluate(context);
                if (cell.IsNumeric())
                {
                    double mid = ((NumberValue)cell).ToDouble();
                    if (Value >= mid)
                    {
                        // When mid equals min and Value sits exactly on them, the min colour stays
                        // as the low end instead of the mid colour.
                        if (mid != min || Value != min)
                        {
                            minColor = Settings.GetMidColor();
                            if (mid > min && mid < max)
                            {
                                min = mid;
                            }
                        }
                    }
                    else
                    {
                        if (mid < max)
                        {
                            max = mid;
                        }
                        maxColor = Settings.GetMidColor();
                    }
                    if (Value < min)
                    {
                        context.Release();
                        return minColor;
                    }
                    if (Value > max)
                    {
                        context.Release();
                        return maxColor;
                    }
                    // With collapsed bounds the ratio depends on mid, not on Value: it is 1,
                    // giving the high colour, when mid is at or below max.
                    if (max == min)
                    {
                        if (mid <= max)
                        {
                            ratio = 1d;
                        }
                        else
                        {
                            ratio = 0d;
                        }
                    }
                    else
                    {
                        ratio = (float)((Value - min) / (max - min));
                    }
                }
            }
        }
        context.Release();
        // No ClampChannel here: after the early returns Value lies within min..max, so the ratio
        // is between 0 and 1 and each channel stays between the two colours.
        int red = (int)((maxColor.R - minColor.R) * ratio + minColor.R);
        int green = (int)((maxColor.G - minColor.G) * ratio + minColor.G);
        int blue = (int)((maxColor.B - minColor.B) * ratio + minColor.B);
        return System.Drawing.Color.FromArgb(255, red, green, blue);
    }

    /// <summary>
    /// Builds the two-colour result as a drawing: the blended colour fills a single rectangle
    /// covering bounds, and an exception while building the group or shape yields null.
    /// </summary>
    private DrawingGroup RenderLinear(
        System.Drawing.RectangleF bounds,
        double[] values,
        Alignment8 alignment
    )
    {
        double ratio = 0d;
        ScaleContext context = CreateContext();
        Cell2 cell = Settings.GetMaxValue().Evaluate(context);
        if (cell.IsNumeric())
        {
            double max = ((NumberValue)cell).ToDouble();
            cell = Settings.GetMinValue().Evaluate(context);
            if (cell.IsNumeric())
            {
                double min = ((NumberValue)cell).ToDouble();
                // Unlike InterpolateColor this path has no early returns; Value outside
                // min..max is held to the end colour by limiting the ratio to 0..1.
                if (max == min)
                {
                    if (Value >= max)
                    {
                        ratio = 1d;
                    }
                    else
                    {
                        ratio = 0d;
                    }
                }
                else
                {
                    // Example: min 0, max 10, Value 15 gives 1.5, which is limited to 1 before it
                    // feeds the channel formula.
                    ratio = System.Math.Max(0d, System.Math.Min(1d, (float)((Value - min) / (max - min))));
                }
            }
        }
        // A non-numeric max or min leaves ratio at 0, so the fill is the min colour.
        context.Release();
        System.Drawing.Color maxColor = Settings.GetMaxColor();
        System.Drawing.Color minColor = Settings.GetMinColor();
        int red = (int)((maxColor.R - minColor.R) * ratio + minColor.R);
        int green = (int)((maxColor.G - minColor.G) * ratio + minColor.G);
        int blue = (int)((maxColor.B - minColor.B) * ratio + minColor.B);
        System.Drawing.Color color = System.Drawing.Color.FromArgb(255, red, green, blue);
        DrawingGroup result;
        try
        {
            DrawingGroup group = new DrawingGroup();
            ShapeElement4 shape = new ShapeElement4(bounds);
            shape.SetFill(new System.Drawing.SolidBrush(color));
            group.Add(shape);
            result = group;
        }
        catch
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Three-colour counterpart of RenderLinear that follows PickColor's mid split and
    /// collapsed-bounds rule. A value outside min..max takes its end colour with alpha forced to
    /// 255.
    /// </summary>
    private DrawingGroup RenderThreePoint(
        System.Drawing.RectangleF bounds,
        double[] values,
        Alignment8 alignment
    )
    {
        // Stays Color.Empty, and is used as the fill, when any of the three thresholds fails to
        // evaluate to a number.
        System.Drawing.Color color = System.Drawing.Color.Empty;
        ScaleContext context = CreateContext();
        Cell2 cell = Settings.GetMaxValue().Evaluate(context);
        if (cell.IsNumeric())
        {
            double max = ((NumberValue)cell).ToDouble();
            cell = Settings.GetMinValue().Evaluate(context);
            if (cell.IsNumeric())
            {
                double min = ((NumberValue)cell).ToDouble();
                cell = Settings.GetMidValue().Evaluate(context);
                if (cell.IsNumeric())
                {
                    double mid = ((NumberValue)cell).ToDouble();
                    System.Drawing.Color maxColor = Settings.GetMaxColor();
                    System.Drawing.Color minColor = Settings.GetMinColor();
                    if (Value > max)
                    {
                        color = System.Drawing.Color.FromArgb(255, maxColor);
                    }
                    else if (Value < min)
                    {
                        color = System.Drawing.Color.FromArgb(255, minColor);
                    }
                    else
                    {
                        if (Value >= mid)
                        {
                            if (mid != min || Value != min)
                            {
                                minColor = Settings.GetMidColor();
                                if (mid > min && mid < max)
                                {
                                    min = mid;
                                }
                            }
                        }
                        else
                        {
                            // This branch sets the mid colour before lowering max, the reverse of
                            // PickColor's order. The result is the same because neither step reads
                            // what the other changes.
                            maxColor = Settings.GetMidColor();
                            if (mid < max)
                            {
                                max = mid;
                            }
                        }
                        double ratio;
                        if (max == min)
                        {
                            if (mid <= max)
                            {
                                ratio = 1d;
                            }
                            else
                            {
                                ratio = 0d;
                            }
                        }
                        else
                        {
                            ratio = (float)((Value - min) / (max - min));
                        }
                        int red = (int)((maxColor.R - minColor.R) * ratio + minColor.R);
                        int green = (int)((maxColor.G - minColor.G) * ratio + minColor.G);
                        int blue = (int)((maxColor.B - minColor.B) * ratio + minColor.B);
                        color = System.Drawing.Color.FromArgb(255, red, green, blue);
                    }
                }
            }
        }
        context.Release();
        DrawingGroup result;
        try
        {
            DrawingGroup group = new DrawingGroup();
            ShapeElement4 shape = new ShapeElement4(bounds);
            shape.SetFill(new System.Drawing.SolidBrush(color));
            group.Add(shape);
            result = group;
        }
        catch
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Threshold evaluation in either helper sits outside their own try blocks, so any exception
    /// from it is caught here and returns null.
    /// </summary>
    public override DrawingGroup Render(
        System.Drawing.RectangleF bounds, double[] values, Alignment8 firstAlignment, Alignment8 secondAlignment)
    {
        DrawingGroup result;
        try
        {
            if (!Settings.IsThreeColor())
            {
                result = RenderLinear(bounds, values, secondAlignment);
            }
            else
            {
                result = RenderThreePoint(bounds, values, secondAlignment);
            }
        }
        catch
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Returns null rather than an empty list, so this element yields no markers.
    /// </summary>
    public override System.Collections.ArrayList GetMarkers(System.Drawing.RectangleF bounds)
    {
        return null;
    }

    public override bool SupportsStacking()
    {
        return true;
    }
}
