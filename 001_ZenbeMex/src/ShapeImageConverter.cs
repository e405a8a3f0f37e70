/*
 * Translates a shape's geometry into numbered properties on targetShape. Preset geometries become
 * a path in a 21600-unit space, stretched along one axis for text box types. Other types get their
 * shape type set and adjustment values written from a static table of defaults, adjusted for the
 * shape's proportions and any guide values. Either way, a few further settings are copied
 * afterwards. Every write goes through fekm with a numeric id, and adjustment slots are
 * consecutive ids from 327.
 */
using System;
using ZenbeMex.Drawing;

internal sealed class ShapeImageConverter
{
    private Shape targetShape;
    /// <summary>
    /// Default adjustment values keyed by integer shape type; the length of each entry sets how
    /// many slots are written.
    /// </summary>
    private static readonly IndexedList<int[]> defaultAdjustments;

    static ShapeImageConverter()
    {
        defaultAdjustments = new IndexedList<int[]>();
        defaultAdjustments.abea(52, new[] { -1800, 0, -3600, 0, -3600, 0, -1800 });
        defaultAdjustments.abea(46, new[] { -1800, 0, -3600, 0, -3600, 0, -1800 });
        defaultAdjustments.abea(190, new[] { 1350 });
        defaultAdjustments.abea(192, new[] { 1350 });
        defaultAdjustments.abea(200, new[] { 1350 });
        defaultAdjustments.abea(197, new[] { 1350 });
        defaultAdjustments.abea(49, new[] { -1800, 0, -3600, 0, -3600, 0, -1800 });
        defaultAdjustments.abea(43, new[] { -1800, 0, -3600, 0, -3600, 0, -1800 });
        defaultAdjustments.abea(55, new[] { 10800 });
        defaultAdjustments.abea(106, new[] { 6300, 24300 });
        defaultAdjustments.abea(38, new[] { 10800 });
        defaultAdjustments.abea(39, new[] { 10800, 10800 });
        defaultAdjustments.abea(40, new[] { 10800, 10800, 10800 });
        defaultAdjustments.abea(105, new[] { 10800, 18900, 16200 });
        defaultAdjustments.abea(103, new[] { 10800, 18900, 5400 });
        defaultAdjustments.abea(102, new[] { 10800, 18900, 16200 });
        defaultAdjustments.abea(104, new[] { 10800, 18900, 5400 });
        defaultAdjustments.abea(188, new[] { 1350 });
        defaultAdjustments.abea(67, new[] { 10800 });
        defaultAdjustments.abea(80, new[] { 14035, 0, 16200 });
        defaultAdjustments.abea(65, new[] { 18000 });
        defaultAdjustments.abea(15, new[] { 10800 });
        defaultAdjustments.abea(66, new[] { 10800 });
        defaultAdjustments.abea(77, new[] { 7565, 0, 5400 });
        defaultAdjustments.abea(69, new[] { 10800 });
        defaultAdjustments.abea(81, new[] { 5603, 0, 5400 });
        defaultAdjustments.abea(57, new[] { 4050 });
        defaultAdjustments.abea(94, new[] { 10800 });
        defaultAdjustments.abea(53, new[] { 0, 3600 });
        defaultAdjustments.abea(54, new[] { 0, 18000 });
        defaultAdjustments.abea(13, new[] { 10800 });
        defaultAdjustments.abea(78, new[] { 14035, 0, 16200 });
        defaultAdjustments.abea(58, new[] { 2700 });
        defaultAdjustments.abea(93, new[] { 10800 });
        defaultAdjustments.abea(68, new[] { 10800 });
        defaultAdjustments.abea(79, new[] { 7565, 0, 5400 });
        defaultAdjustments.abea(70, new[] { 0, 10800 });
        defaultAdjustments.abea(82, new[] { 5603, 0, 5400 });
        defaultAdjustments.abea(64, new[] { 2700 });
        defaultAdjustments.abea(63, new[] { 6300, 24300 });
        defaultAdjustments.abea(61, new[] { 6300, 24300 });
        defaultAdjustments.abea(62, new[] { 6300, 24300 });
        defaultAdjustments.abea(2, new[] { 16668 });
        defaultAdjustments.abea(34, new[] { 10800 });
    }

    private void ConvertShape(Shape shape)
    {
        var shapeAdj = (TextFrameShape) shape.feqe();

        RenderContext6 userOriginal = new RenderContext6(shape);

        ShapeType shapeType = DrawingEnumMaps.ParseShapeType(shapeAdj.astt().bvsj());
        // A rectangle for which fepw() holds is handled as TextBox from here on.
        if (shape.fepw() && shapeType == ShapeType.Rectangle)
            shapeType = ShapeType.TextBox;

        if (DrawingEnumMaps.IsPresetShapeType(shapeType))
        {
            // The path space starts as 21600 by 21600.
            double vml_height = 21600;
            double vml_width = 21600;
            // Text box types keep the shorter side at 21600 and stretch the longer one to the
            // dqgu:dqgv ratio. For example, dqgu 200 and dqgv 100 give width 43200, while dqgu 100
            // and dqgv 200 give height 43200.
            if (IsTextBoxType(shapeType))
            {
                double tentative_width = ScaleToVmlUnits(shapeAdj.dqgu(), shapeAdj.dqgv());
                if (!MathUtil.efpg(tentative_width, vml_width))
                {
                    // scale vml_width
                    if (tentative_width > vml_width)
                        vml_width = tentative_width;
                    else
                        vml_height = ScaleToVmlUnits(shapeAdj.dqgv(), shapeAdj.dqgu());
                }
            }

            ShapeOptions vmlPath = new ShapeOptions(vml_width, vml_height, shapeAdj.annu(), shapeAdj.anns(), userOriginal, shapeAdj.astt().bvsi());

            ShapePathBuilder2 dor = new ShapePathBuilder2(shape, vmlPath);
            // Writes the builder's segments and curves to ids 326 and 325, and the rounded space
            // size to 4127 and 4128.
            targetShape.fekm(326, dor.GetSegments());
            targetShape.fekm(325, dor.GetCurves());

            targetShape.fekm(4127, (int)Math.Round(vml_width));
            targetShape.fekm(4128, (int)Math.Round(vml_height));
        }
        else
        {
            // Non-preset types keep their own type and only carry adjustment values.
            targetShape.femx(shapeType);
            //Convert the actual shape adjustment values
            ConvertAdjustments(shapeType, shapeAdj.astt().bvsi());
            ApplyBracketProperties(shapeType);
        }

        // When annu() yields a NodeWriter2, its ceea value goes to id 459, and for a SolidFill its
        // ezvh value goes to 448.
        if (shapeAdj.annu() != null)
        {
            NodeWriter2 s = shapeAdj.annu().arhj(userOriginal, false);
            if (s != null)
            {
                targetShape.fekm(459, (int)s.ceea());
                var arrowSize = s.ceee() as SolidFill;
                if (arrowSize != null)
                {
                    targetShape.fekm(448, arrowSize.ezvh());
                }
            }
        }

        //Copy the flipping 
        if (shapeAdj.asat())
            targetShape.feqf().asah(shapeAdj.asat());

        // Writes id 385 only when aquz() is non-zero.
        if (shapeAdj.anns() != null && shapeAdj.anns().aquz() != 0)
            targetShape.fekm(385, shapeAdj.anns().aquz(userOriginal));

        // An unfilled text box gets id 443 set to false, while ApplyBracketProperties sets the
        // same id to true for brackets and braces.
        if (!(shape.Filled) && shapeType == ShapeType.TextBox)
            targetShape.fekm(443, (object)false);
    }

    /// <summary>
    /// Shape type values 203 through 209 inclusive count as text boxes.
    /// </summary>
    internal static bool IsTextBoxType(ShapeType shapeType)
    {
        int value = (int)shapeType;
        return value >= 203 && value <= 209;
    }

    /// <summary>
    /// Returns 21600 scaled by numerator/denominator, so 150 over 100 gives 32400. When
    /// MathUtil.efpr holds for the denominator, it returns 21600 without dividing.
    /// </summary>
    private static double ScaleToVmlUnits(double numerator, double denominator)
    {
        if (MathUtil.efpr(denominator))
            return(21600.0);
        double d = numerator/denominator;
        return 21600.0*d;
    }

    private void ConvertAdjustments(ShapeType shapeType, GuideList guides)
    {
        // When the lookup yields null, nothing is written.
        int[] adjValues = defaultAdjustments[(int)shapeType];
        if (adjValues == null)
            return;

        switch (shapeType)
        {
            case ShapeType.LeftArrow:
            case ShapeType.DownArrow:
            case ShapeType.UpArrow:
            case ShapeType.LeftRightArrow:
                // Left and left-right arrows compare proportions inverted, and only the up arrow
                // mirrors its values against 21600.
                SetArrowAdjustments(adjValues, shapeType != ShapeType.DownArrow && shapeType != ShapeType.UpArrow, shapeType == ShapeType.UpArrow);
                break;
            case ShapeType.CurvedRightArrow:
            case ShapeType.CurvedLeftArrow:
            case ShapeType.CurvedUpArrow:
            case ShapeType.CurvedDownArrow:
                SetCurvedArrowAdjustments(adjValues, guides);
                break;
            case ShapeType.RoundRectangle:
                SetRoundRectangleAdjustments(adjValues, guides);
                break;
            case ShapeType.BentConnector3:
                SetConnectorAdjustment(adjValues, guides);
                break;
            default:
                SetScaledAdjustments(adjValues);
                break;
        }
    }

    private void SetArrowAdjustments(int[] values, bool invert, bool mirror)
    {
        // The flag starts true when Width exceeds Height, and invert flips it. When it ends false,
        // ComputeOffset's result is subtracted from each default.
        bool heightGreater = targetShape.Width > targetShape.Height;

        heightGreater = invert ? !heightGreater : heightGreater;
        for (int i = 0; i < values.Length; i++)
        {
            int adjValue = heightGreater ? values[i] : values[i] - DrawingConverters.ComputeOffset(targetShape.Width, targetShape.Height, values[i]);
            if (mirror)
                adjValue = 21600 - adjValue;
            targetShape.fekm(327 + i, adjValue);
        }
    }

    /// <summary>
    /// Zero defaults are skipped, so that slot stays unwritten. Height/Width truncated to an
    /// integer picks the case. When it is 1, as for a shape 1.5 times as tall as wide, the default
    /// is kept; otherwise the value is 21600 minus the default times the ratio.
    /// </summary>
    private void SetScaledAdjustments(int[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            int adjValue = values[i];
            if (adjValue == 0)
                continue;
            int aspectRatio = (int)(targetShape.Height / targetShape.Width);
            if (aspectRatio != 1)
            {
                adjValue = (int)(21600 - values[i] * (targetShape.Height / targetShape.Width));
            }
            else
            {
                adjValue = values[i] * aspectRatio;
            }
            targetShape.fekm(327 + i, adjValue);
        }
    }

    private void SetRoundRectangleAdjustments(int[] values, GuideList guides)
    {
        // Guide values are used only when the guides hold exactly twice as many entries as there
        // are defaults.
        int[] parameters = GetGuideValues(values.Length, guides);

        // use defaults if there are no adjustments
        if (parameters.Length == 0)
            parameters = new[] { values[0] };

        const int  defaultLWidth = 50000;
        for (int i = 0; i < values.Length; i++)
        {
            // Integer math scales the guide value by 32768/50000 before dpsh, feof and efpo, so
            // 25000 becomes 16384. The int product stays in range only for values below 65536.
            int adjValue = MathUtil.efpo(UnitConverter.dpsh(parameters[i]*32768/defaultLWidth)*targetShape.feof());

            targetShape.fekm(327 + i, adjValue);
        }
    }

    private void SetConnectorAdjustment(int[] values, GuideList guides)
    {
        int[] parameters = GetGuideValues(values.Length, guides);
        if (parameters.Length == 0)
            return;

        // Guide values scale by 0.216, so 50000 becomes 10800, and are written only when the
        // result after efpo differs from the default.
        int adjValue = MathUtil.efpo(parameters[0]*0.216);
        if (adjValue != values[0])
            targetShape.fekm(327, adjValue);
    }

    private void SetCurvedArrowAdjustments(int[] values, GuideList guides)
    {
        bool heightGreater = targetShape.Width > targetShape.Height;
        bool right = targetShape.ShapeType == ShapeType.CurvedRightArrow;
        bool left = targetShape.ShapeType == ShapeType.CurvedLeftArrow;
        bool up = targetShape.ShapeType == ShapeType.CurvedUpArrow;
        bool dwn = targetShape.ShapeType == ShapeType.CurvedDownArrow;

        // aspectRatio is the shorter side over the longer, at most 1. aspectRatioAdjust is
        // therefore 0 for a square and grows as the shape gets longer.
        double aspectRatio = heightGreater ? targetShape.Height/targetShape.Width : targetShape.Width/targetShape.Height;
        int[] userValues;
        double aspectRatioAdjust = 1 - aspectRatio;

        userValues = GetGuideValues(values.Length, guides);
        // GetGuideValues returns either all slots or none, so custom values apply only when the
        // guide count is exactly twice the defaults.
        bool useCustomValues = userValues.Length == values.Length;

        for (int i = 0; i < values.Length; i++)
        {
            double adjValue = useCustomValues
                ? GetCustomCurvedArrowValue(right, left, up, dwn, heightGreater, i, userValues, aspectRatio)
                : GetDefaultCurvedArrowValue(right, left, up, dwn, values, i, heightGreater, aspectRatioAdjust);
            targetShape.fekm(327 + i, (int) Math.Round(adjValue));
        }
    }

    /// <summary>
    /// Adds value times the multiplier, so a square (adjust 0) keeps its default. For example,
    /// 10800 with adjust 0.5 and factor 1 gives 16200.
    /// </summary>
    private static double GetDefaultCurvedArrowValue(bool right, bool left, bool up, bool dwn, int[] values, int i, bool heightGreater, double ratioAdjust)
    {
        double adjValue = values[i];
        bool subtract = heightGreater && (up | dwn) || !heightGreater && (right | left);
        bool isArrow = right && heightGreater || dwn && !heightGreater;
        bool isHead = left && heightGreater || up && !heightGreater;

        double multiplier = GetCurvedArrowMultiplier(i, subtract, isArrow, isHead, ratioAdjust);
        return adjValue + adjValue * multiplier;
    }

    /// <summary>
    /// The factor is 1 for slot 0 and 1/7 for slot 1 when subtract holds, 1/3 for slot 2 with
    /// isArrow, -1 with isHead, and 0 otherwise. The result is that factor times ratioAdjust.
    /// </summary>
    private static double GetCurvedArrowMultiplier(int i, bool subtract, bool isArrow, bool isHead, double ratioAdjust)
    {
        double multiplier;
        if (i == 0 && subtract)
            multiplier = 1;
        else if (i == 1 && subtract)
            multiplier = 1.0 / 7;
        else if (i == 2 && isArrow)
            multiplier = 1.0 / 3;
        else if (i == 2 && isHead)
            multiplier = -1.0;
        else
            multiplier = 0;
        return ratioAdjust * multiplier;
    }

    /// <summary>
    /// Maps guide values to 21600 units with factor 0.216. Slot 0 subtracts parameters[1] from
    /// 21600, slot 1 adds half the difference of parameters[0] and [1], and slot 2 uses
    /// parameters[2], measured from 21600 for right and down arrows. The ratio scales slots 0 and 1
    /// when mult is false and slot 2 when it is true. Other slots return 21600.
    /// </summary>
    private static double GetCustomCurvedArrowValue(bool right, bool left, bool up, bool dwn, bool heightGreater, int i, int[] parameters, double aspectRatio)
    {
        double result = 21600;
        const double d1 = 0.216;
        bool mult = (right | left) && heightGreater || (up | dwn) && !heightGreater;
        switch (i)
        {
            case 0:
                double diff = parameters[1] * d1;
                result -= diff * (mult ? 1 : aspectRatio);
                break;
            case 1:
                diff = (parameters[0] - parameters[1]) * (d1 / 2);
                result += diff * (mult ? 1 : aspectRatio);
                break;
            case 2:
                diff = parameters[2] * (!mult ? 1 : aspectRatio) * d1;
                result = right | dwn ? 21600 - diff : diff;
                break;
        }
        return result;
    }

    private static int[] GetGuideValues(int count, GuideList guides)
    {
        int[] result;

        // The guides must number exactly twice count, and values come from the second half.
        // Entries for which eeis() holds stay 0.
        if (guides.cbut().Count != count * 2)
            return new int[0];
        result = new int[count];
        for (int i = 0; i < count; i++)
        {
            if (count + i > guides.cbut().Count)
                break;

            GuideEntry guide = guides.cbut()[count + i];
            if (guide.eeis())
                continue;

            // Evaluates the guide against the list itself and truncates the result to int.
            int value = (int)guide.eeir().bghk((ITextMeasurer2)guides);
            result[i] = value;
        }
        return result;
    }

    private void ApplyBracketProperties(ShapeType shapeType)
    {
        switch (shapeType)
        {
            case ShapeType.LeftBracket:
            case ShapeType.RightBracket:
            case ShapeType.LeftBrace:
            case ShapeType.RightBrace:
            case ShapeType.BracketPair:
            case ShapeType.BracePair:
                targetShape.fekm(443, (object)true);
                break;
        }
    }
}
