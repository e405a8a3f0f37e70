/*
 * Parses a Bezier plot command whose numeric parameters come in groups of six: first control
 * point, second control point, then end point. Each number is added to the pen position read from
 * the line properties, so the values are relative to where the pen stands. Each complete group
 * becomes a PltPlotBezierCurve, and the pen position and brush origin then move to that curve's
 * end point. The curves collect into one PltPlotBezier. It is passed to the polygon in polygon
 * mode and returned otherwise. Any error is reported through ApplyTitle and leaves plotObject
 * null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class BezierCommand : KindBase
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Br;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new System.ArgumentNullException("plotProperties");
        }
        plotObject = null;
        // With no parameters the command reports "PU" through ApplyTitle and produces no object.
        if (GetObjectCount() == 0)
        {
            ApplyTitle("PU");
            return;
        }
        int index;

        float           control1X      = 0f;
        float           control1Y      = 0f;
        float           control2X      = 0f;
        float           control2Y      = 0f;
        float           endX           = 0f;
        PltPlotBezier   bezier         = null;
        index = 0;
        foreach (CacheDescriptorBase item in GetObjects())
        {
            // index counts items within the current group of six, not across the whole list. It is
            // reset to 0 after each curve, so the seventh parameter is handled again as item 1.
            index++;
            if (index == 1)
            {
                NumericValue firstValue = item as NumericValue;
                
                if (firstValue == null)
                {
                    ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                    return;
                }
                
                double firstRaw      = firstValue.GetValue();
                Offset2D firstPosition = plotProperties.GetLineProperties().GetPosition();
                // The position is read again for every value, but it only changes after a group is
                // complete, so all six values in a group share one start point. With the pen at
                // (10, 20) and values 5, -3, the first control point is (15, 17).
                control1X   = (float)(firstRaw + firstPosition.GetX());
            }
            if (index == 2)
            {
                NumericValue secondValue = item as NumericValue;
                
                if (secondValue == null)
                {
                    ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                    return;
                }
                
                double secondRaw      = secondValue.GetValue();
                Offset2D secondPosition = plotProperties.GetLineProperties().GetPosition();
                control1Y   = (float)(secondRaw + secondPosition.GetY());
            }
            if (index == 3)
            {
                NumericValue thirdValue = item as NumericValue;
                
                if (thirdValue == null)
                {
                    ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                    return;
                }
                
                double thirdRaw      = thirdValue.GetValue();
                Offset2D thirdPosition = plotProperties.GetLineProperties().GetPosition();
                control2X     = (float)(thirdRaw + thirdPosition.GetX());
            }
            if (index == 4)
            {
                NumericValue fourthValue = item as NumericValue;
                
                if (fourthValue == null)
                {
                    ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                    return;
                }
                
                double fourthRaw      = fourthValue.GetValue();
                Offset2D fourthPosition = plotProperties.GetLineProperties().GetPosition();
                control2Y     = (float)(fourthRaw + fourthPosition.GetY());
            }
            if (index == 5)
            {
                NumericValue fifthValue = item as NumericValue;
                
                if (fifthValue == null)
                {
                    ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                    return;
                }
                
                double fifthRaw      = fifthValue.GetValue();
                Offset2D fifthPosition = plotProperties.GetLineProperties().GetPosition();
                endX     = (float)(fifthRaw + fifthPosition.GetX());
            }
            // Items 1 to 5 only store coordinates; the sixth item completes the curve below.
            if (index != 6)
            {
                continue;
            }
            
            NumericValue  sixthValue  = item as NumericValue;
            
            if (sixthValue == null)
            {
                ApplyTitle(string.Format("item {0} is expected to be a floating point number, but is {1} instead", index, item));
                return;
            }
            
            double sixthRaw      = sixthValue.GetValue();
            Offset2D sixthPosition = plotProperties.GetLineProperties().GetPosition();
            float  endY          = (float)(sixthRaw + sixthPosition.GetY());
            PltPlotBezierCurve curve = new PltPlotBezierCurve(plotProperties, new Offset2D(control1X, control1Y), new Offset2D(control2X, control2Y), new Offset2D(endX, endY));
            // Moving the pen to the end point makes the next group relative to it. After an end
            // point of (30, 40), a following first value of 2 gives control1X 32.
            plotProperties.GetLineProperties().SetPosition(new Offset2D(endX, endY));
            plotProperties.GetBrushSettings().SetOrigin(new Offset2D(endX, endY));
            index = 0;
            // The first complete curve creates the PltPlotBezier, and later curves are appended to
            // it in parameter order.
            if (bezier == null)
            {
                bezier = new PltPlotBezier(curve);
            }
            else
            {
                bezier.AddCurve(curve);
            }
        }
        // A leftover partial group is an error. For example, 8 parameters leave index at 2 and no
        // object is produced, although the first curve has already moved the pen position and
        // brush origin.
        if (index != 0)
        {
            ApplyTitle(string.Format("incomplete set of the bezier curve params: {0}", index));
            return;
        }
        // In polygon mode the curves go into the polygon and plotObject stays null.
        if (plotProperties.GetScaleSettings().IsPolygonMode())
        {
            plotProperties.GetScaleSettings().AddToPolygon(bezier);
            return;
        }
        plotObject = bezier;
    }
}
